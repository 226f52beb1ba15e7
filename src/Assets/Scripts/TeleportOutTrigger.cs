/*
 * Sends the player to a fixed Overworld location on entering this trigger, but only when the
 * UnchosenBlue world flag is set. A fade to white, a freeze and an unscaled 1.25 s delay come
 * first, and the collider is re-enabled just before the location change.
 */
using DG.Tweening;
using UnityEngine;

public class TeleportOutTrigger : MonoBehaviour
{
    Collider2D collTrigger;
    private void Awake()
    {
        collTrigger = GetComponent<Collider2D>();
    }
    private void OnTriggerEnter2D(Collider2D coll)
    {
        if (WorldState.Get(NpcIds.UnchosenBlue.Str()))
        {
            collTrigger.enabled = false;
            Fx.ScreenWhite(1, 2, Ease.Linear).OnComplete(Wait);
        }
    }
    private void Wait()
    {
        Player.Instance.SetActive(false);
        DOVirtual.DelayedCall(1.25f, Respawn).SetUpdate(true);
    }
    private void Respawn()
    {
        collTrigger.enabled = true;
        LocationManager.GoToLocation(null, "Overworld > Snow_0", SRScenes.Overworld.name);
    }
}
