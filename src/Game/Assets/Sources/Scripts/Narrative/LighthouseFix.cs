/*
 * Unlocks a door with a camera move once every listed hidden encounter is flagged in WorldState
 * and the player comes within 20 units. It polls each frame after a game-state load. It disables
 * itself after triggering or on its next frame if the door is already unlocked, and an empty
 * encounter list passes the check at once.
 */
using UnityEngine;

public class LighthouseFix : MiniBehaviour
{
    [SerializeField]
    private Lock door;

    [SerializeField]
    private EncounterHidden[] encounters;

    protected override void OnGameStateLoaded()
    {
        enabled = true;
    }

    private void Update()
    {
        if (door.Unlocked) return;

        foreach (var encounter in encounters)
            if (!WorldState.Get(encounter.name))
                return;

        if (Vector2.Distance(transform.position, Player.Position) < 20)
        {
            enabled = false;

            CameraManager.Instance.Traveling(door.transform.position, new TravelingDataStru(0f, 1f, 1f, 0f), () => door.Unlock(), -1, true);
        }
    }
}
