/*
 * Sets the Dungeon2Reached world flag when any collider enters this trigger.
 */
using UnityEngine;

public class Dungeon2ReachedSetter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        WorldState.Set("Dungeon2Reached", true);
    }
}
