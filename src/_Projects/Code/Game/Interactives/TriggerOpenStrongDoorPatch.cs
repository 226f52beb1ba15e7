/*
 * When any 2D collider enters while the assigned door is unlocked, clears its world-state flag and
 * refreshes the door.
 */
using UnityEngine;

public class TriggerOpenStrongDoorPatch : MonoBehaviour
{
    [SerializeField] private StrongDoor strongDoorToReOpen;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (strongDoorToReOpen.Unlocked)
        {
            // The key is the door's GameObject name, so renaming the door changes which entry is
            // cleared.
            WorldState.Set(strongDoorToReOpen.name, false);
            strongDoorToReOpen.ForceUpdateState();
        }
    }
}
