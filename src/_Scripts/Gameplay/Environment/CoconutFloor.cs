/*
 * Collects the Destroyable children of a floor and rechecks them after each Destroyed event,
 * raising Cleared once all of them are destroyed. It also records the starting local position as
 * Origin and can switch every child's collider on or off together.
 */
using System;
using UnityEngine;

public class CoconutFloor : MonoBehaviour
{
    public Vector2 Origin { get; private set; }
    public bool IsCleared
    {
        get
        {
            int destroyedCountdown = 0;
            for (int i = 0; i < coconuts.Length; i++)
            {
                if (coconuts[i].IsDestroyed) destroyedCountdown++;
            }
            // With no children the check is 0 >= 0, so an empty floor counts as cleared.
            return destroyedCountdown >= coconuts.Length;
        }
    }

    private Destroyable[] coconuts;

    public event Action Cleared;

    private void Awake()
    {
        coconuts = GetComponentsInChildren<Destroyable>();
        Origin = transform.localPosition;

        foreach (var c in coconuts)
        {
            c.Destroyed += CheckFloorCleared;
        }
    }

    private void CheckFloorCleared()
    {
        if (IsCleared)
        {
            Cleared?.Invoke();
        }
    }

    public void SetColliders(bool active)
    {
        foreach (var c in coconuts)
        {
            c.GetComponent<Collider2D>().enabled = active;
        }
    }
}
