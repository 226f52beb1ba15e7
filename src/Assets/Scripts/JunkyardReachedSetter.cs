/*
 * Sets the JunkyardReached world flag whenever any collider enters this trigger.
 */
using UnityEngine;

public class JunkyardReachedSetter : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        WorldState.Set(Ids.JunkyardReached, true);
    }
}
