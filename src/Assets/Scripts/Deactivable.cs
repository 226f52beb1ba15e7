/*
 * Holds a flag set in the Inspector saying whether this object may be destroyed, and exposes it
 * read-only.
 */
using TMPro;
using UnityEngine;

public class Deactivable : MonoBehaviour
{
    [SerializeField]
    private bool isDestroyable;

    public bool IsDestroyable
    {
        get
        {
            return isDestroyable;
        }
    }
}
