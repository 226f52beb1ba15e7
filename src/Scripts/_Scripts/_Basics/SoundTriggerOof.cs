/*
 * After the game location loads, listens for the player's Fallen event and plays MemeOof when the
 * player's position lies inside this object's box collider bounds.
 */
using UnityEngine;

public class SoundTriggerOof : MiniBehaviour
{
    BoxCollider2D coll;

    protected override void Awake()
    {
        base.Awake();

        coll = GetComponent<BoxCollider2D>();
    }

    protected override void OnGameLocationLoaded()
    {
        Player.Instance.SurfaceHandler.Fallen += CheckSound;
    }

    private void CheckSound()
    {
        if (coll.bounds.Contains(Player.Position))
        {
            Sounds.Play(Sfx.MemeOof);
        }
    }
}
