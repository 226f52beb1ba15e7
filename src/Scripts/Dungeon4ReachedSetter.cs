/*
 * Sets the Dungeon4Reached world flag when any collider enters this trigger.
 */
using UnityEngine;

public class Dungeon4ReachedSetter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        WorldState.Set("Dungeon4Reached", true);
    }
}
