/*
 * Raises the static Check event whenever any 2D collider enters this trigger, with no tag
 * filtering.
 */
using UnityEngine;

public class CheckNpcFree : MonoBehaviour
{
    public static event System.Action Check;

    private void OnTriggerEnter2D(Collider2D coll)
    {
        Check?.Invoke();
    }
}
