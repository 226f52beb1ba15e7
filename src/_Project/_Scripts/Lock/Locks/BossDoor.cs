/*
 * Boss room door whose collider blocks the way while it is locked. Unlock saves the state and
 * freezes the player, then drops the collider and frees the player once the Fx opening tween
 * completes.
 */
using DG.Tweening;
using UnityEngine;
public class BossDoor : Lock
{
    private Collider2D door;

    protected override void Awake()
    {
        base.Awake();
        door = gameObject.GetComponentNamed<Collider2D>("Door");
    }
    protected override void UpdateState()
    {
        door.enabled = !Unlocked;
        door.transform.SetLocalX(0);
        door.transform.SetLocalY(Unlocked ? -0.1f : -1.05f);
    }
    public override void Unlock()
    {
        Player.Instance.SetActive(false);
        WorldState.Set(name, true);
        Fx.DoorBossOpen(door.transform).OnComplete(() =>
        {
            Fx.DoorBossOpenEnd();
            door.enabled = false;
            Player.Instance.SetActive(true);
        });

    }
}
