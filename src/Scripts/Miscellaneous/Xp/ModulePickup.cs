/*
 * A module pickup: collection grants and saves the module immediately, and the end of the
 * animation handles achievements and module-specific effects.
 */
using Steamworks;
using UnityEngine;

public class ModulePickup : Pickup
{
    public Modules Id => id;

    [SerializeField] private Modules id = Modules.Rage;
    [SerializeField] private bool particleGold = false;

    protected override void Awake()
    {
        base.Awake();

        if (ShineEffect != null)
        {
            ShineEffect.sprite = Sprite.sprite;
        }
        // Replaces the base class's first "PickupPop" match with the gold or blue child chosen by
        // particleGold.
        ParticlesPop = gameObject.GetComponentNamed<ParticleSystem>("PickupPop" + (particleGold ? "Gold" : "Blue"));
    }

    public override void Collect()
    {
        // The module, the world flag and the save file are written when collection starts, before
        // the pickup animation ends.
        base.Collect();
        PlayerState.SetModule(id, true);
        WorldState.Set(name, true);
        SaveManager.StoreSaveFile(true);
    }

    protected override void EndCollect()
    {
        base.EndCollect();

        if(id == Modules.Rage)
        {
            SteamIntegration.UnlockAchievement(Achievements.FindModuleRage);
        }
        else if(id == Modules.PrimordialCrystal)
        {
            // Collecting the PrimordialCrystal module also refills the player's missing HP.
            Player.Instance.Destroyable.RestoreMissingHp();
        }

        SteamIntegration.CheckTrackedAchievements();
    }
}
