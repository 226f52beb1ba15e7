/*
 * A captive NPC that is freed when its crystal breaks: the child Destroyable's Destroyed event
 * records the NPC id as true in WorldState and schedules GetFree 1.25 s later. When the path
 * finishes, OnDoPathComplete hides the path object and raises the static Freed event.
 */
using DG.Tweening;
using System;
using UnityEngine;

public partial class CrystalNpc : ShipBehaviour
{
    [SerializeField]
    NpcIds id;

    public static event Action Freed;

    Destroyable destroyable;
    DOTweenPath npcPath;

    protected override void Awake()
    {
        base.Awake();
        destroyable = GetComponentInChildren<Destroyable>();
        npcPath = GetComponentInChildren<DOTweenPath>();
        destroyable.Destroyed += OnCrystalDestroyed;
    }

    protected override void OnGameLocationLoaded()
    {
        Fx.AddShipFx(this);
    }

    protected override void OnGameStateLoaded()
    {
        if(npcPath.tween != null)
        {
            // A path that has already run is rewound and its object, hidden by OnDoPathComplete,
            // is shown again.
            npcPath.DORewind();
            npcPath.gameObject.SetActive(true);
        }

        // The NPC stays hidden after a load once its id flag is set in WorldState.
        gameObject.SetActive(!WorldState.Get(id.Str()));
    }

    void OnCrystalDestroyed()
    {
        NpcFx.PrisonCrystalDestroyed(transform);
        WorldState.Set(id.Str(), true);
        SteamIntegration.CheckTrackedAchievements();
        DOVirtual.DelayedCall(1.25f, GetFree, false).SetId("TweenIdToKillOnLoad");
    }

    public void OnDoPathComplete()
    {
        npcPath.gameObject.SetActive(false);
        Freed?.Invoke();
    }

    void UpdateEditor()
    {
        name = id.Str();
        GetComponentInChildren<SpriteRenderer>(true).sprite = SpriteData.NpcSprites[id];
    }
}
