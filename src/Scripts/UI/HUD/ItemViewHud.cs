/*
 * Drives the HUD item panel: powers, currencies, keys, the map and teleport prompts, and the
 * hitless-arena badge. Awake finds each part by child name and subscribes to power pickups and
 * player stat changes, and both events rebuild the power icons. Loading a game state refreshes the
 * powers, then hides and refreshes each currency view. MiniUpdate polls player and location state
 * to drive the keys, prompts and hitless badge, while the Ping methods and LoseArenaClean play
 * one-off effects when other code calls them.
 */
using System.Collections.Generic;
using System.Linq;
using DG.Tweening;
using I2.Loc;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class ItemViewHud : MiniBehaviour
{
    public GameObject TeleportPrompt { get; private set; }
    public GameObject MapPrompt { get; private set; }
    public GameObject BossKey { get; private set; }
    public Dictionary<Power, PowerView> Powers { get; private set; }
    public GameObject CrystalKey { get; private set; }
    public Dictionary<Currency, CurrencyView> CurrenciesView { get; private set; }
    [SerializeField]
    private Image hitlessFull;
    [SerializeField]
    private ParticleSystem particleLoseHitless;
    [SerializeField]
    private ParticleSystem mapDetected;
    [SerializeField]
    private ParticleSystem mapSignal;
    [SerializeField]
    private UIElement hitless;
    private TMP_Text crystalKeyValue;

    protected override void Awake()
    {
        base.Awake();

        // Each Power value is tied to a child found by name; UpdateViewPowers and MiniUpdate walk
        // these values on every refresh.
        Powers = new Dictionary<Power, PowerView>
        {
            { Power.Slow, gameObject.GetComponentNamed<PowerView>("PowerSlow", true) },
            { Power.Ally, gameObject.GetComponentNamed<PowerView>("PowerAlly", true) },
            { Power.Bomb, gameObject.GetComponentNamed<PowerView>("PowerBomb", true) }
        };

        MapPrompt = gameObject.GetComponentNamed<Transform>("MapPrompt", true).gameObject;
        TeleportPrompt = gameObject.GetComponentNamed<Transform>("TeleportPrompt", true).gameObject;
        BossKey = gameObject.GetComponentNamed<Transform>("BossKey", true).gameObject;
        CrystalKey = gameObject.GetComponentNamed<Transform>("CrystalKey", true).gameObject;
        crystalKeyValue = gameObject.GetComponentNamed<TMP_Text>("CrystalKeyValue", true);

        StatsPickup.PowerCollected += OnPowerCollected;
        Player.StatsChanged += UpdateViewPowers;

        // Only Lore, Scarab and SuperCrystal get a view, so looking up any other Currency in
        // CurrenciesView throws KeyNotFoundException.
        CurrenciesView = new Dictionary<Currency, CurrencyView>
        {
            { Currency.Lore, gameObject.GetComponentNamed<CurrencyView>("CurrencyLore", true) },
            { Currency.Scarab, gameObject.GetComponentNamed<CurrencyView>("CurrencyScarab", true) },
            {
                Currency.SuperCrystal,
                gameObject.GetComponentNamed<CurrencyView>("CurrencyCrystalSuper", true)
            }
        };
    }

    protected override void OnGameStateLoaded()
    {
        UpdateViewPowers();

        foreach (var currencyView in CurrenciesView.Values)
        {
            // For each view, Disappear runs before UpdateView on every state load.
            currencyView.Disappear(false);
            currencyView.UpdateView();
        }
    }

    private void OnPowerCollected()
    {
        UpdateViewPowers();
    }

    public void LoseArenaClean()
    {
        particleLoseHitless.Play();
        Sounds.Play(Sfx.ExplosionCrystalLock);

        UIAnimation.Denied(hitless, null, hitlessFull);
    }

    public void PingMapDetected()
    {
        // SetUpdate(true) runs the 1.25 s shake on unscaled time, so it still plays while
        // Time.timeScale is 0. Strength is 10 on X and Y, with vibrato 40.
        MapPrompt.transform.DOShakePosition(1.25f, new Vector3(10, 10), 40).SetUpdate(true);
        mapDetected.Play();
    }

    public void PingMapSignal()
    {
        mapSignal.Play();
    }

    private void UpdateViewPowers()
    {
        foreach (var power in Powers.Values)
        {
            power.UpdateView();
        }

        // Spacing is applied only after every view has run its own UpdateView.
        UIHelper.DistributeX(Powers.Values.ToList());
    }

    protected override void MiniUpdate()
    {
        // Both key counts are read for the current dungeon index only. Example: 0 crystal keys
        // hides CrystalKey and blanks its text, while 3 shows it with "3".
        int crystalKeys = PlayerState.DungeonKeys[LocationManager.DungeonIndex];
        int bossKeys = PlayerState.DungeonBossKeys[LocationManager.DungeonIndex];

        // The badge needs both an arena and a current EncounterClose. hitlessFull also needs
        // IsWellDone, and the null check keeps that read from touching a missing encounter.
        hitless.gameObject.SetActive(LocationManager.InArena && EncounterClose.Current != null);
        
        hitlessFull.enabled = EncounterClose.Current != null && EncounterClose.Current.IsWellDone;
        BossKey.SetActive(bossKeys > 0);
        CrystalKey.SetActive(crystalKeys > 0);

        crystalKeyValue.text = crystalKeys > 0 ? crystalKeys.Str() : "";

        foreach (var powerView in Powers.Values)
        {
            // The loaded state of every power icon is refreshed each tick as well, apart from the
            // event-driven UpdateView.
            powerView.UpdateLoadedState();
        }

        TeleportPrompt.SetActive(PlayerHelper.CanTeleport);

        MapPrompt.SetActive(PlayerHelper.HasAMap);
    }
}
