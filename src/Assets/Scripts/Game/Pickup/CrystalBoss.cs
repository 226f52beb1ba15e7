/*
 * Boss crystal that shows only after its dungeon's boss is beaten and is not yet collected, fading
 * in over one second. Collecting it moves the player to the dungeon's overworld exit and plays the
 * cleanse effect. When that effect completes, player control and the camera are restored. It then
 * records its name and raises Collected.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class CrystalBoss : Pickup
{
    public static event Action Collected;

    private Location dungeon;

    protected override void OnGameLocationLoaded()
    {
        this.dungeon = GetComponentInParent<Location>();
    }

    protected override void OnGameStateLoaded()
    {
        Restore();
    }

    protected override void EndCollect()
    {
        Fx.FenceOff(null);
        gameObject.SetActive(false);

        // For a dungeon Id of "A", this builds the key "Overworld > A_0", which is also used to
        // look up the loaded transition.
        var overworld = "Overworld > " + dungeon.Id + "_0";
        LocationManager.GoToLocation(null, overworld, SRScenes.Overworld.name, false, Biome.None);
        Fx.DungeonCleanse(LocationManager.TransitionsLoaded[overworld].GetComponent<TransitionDungeonOutside>()).OnComplete(() =>
        {
            Player.Instance.SetActive(true, true);
            CameraManager.Instance.Target = Player.Instance.transform;
        });

        WorldState.Set(name, true);
        Collected?.Invoke();
    }

    protected override void SetLockedDuringEncounter(Boolean locked)
    {
        var show = this.dungeon != null && WorldState.Get("Boss" + dungeon.Id) && WorldState.Get(name) == false;
        this.gameObject.SetActive(show);
        if (show)
        {
            this.Sprite.SetAlpha(0);
            this.Sprite.DOFade(1, 1);
        }
    }
}
