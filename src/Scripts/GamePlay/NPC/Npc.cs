/*
 * A freeable NPC whose visibility follows WorldState: UpdateState shows it with a wobble once
 * Freed holds, and hides it otherwise. It reruns on load and whenever CrystalNpc.Freed or
 * CheckNpcFree.Check fires. Each MiniUpdate it greets the player once per approach, turns toward
 * the player inside DistanceLook, and turns back to its starting heading outside it.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Npc : ShipBehaviour
{
    [SerializeField]
    NpcIds id;
    public NpcIds Id => id;
    [SerializeField]
    string dialogId;

    /// <summary>
    /// With onlyForFinalCustscene set, the NPC also needs Dungeon5Destroyed true and CreditSeen
    /// false, so it shows only between those two states.
    /// </summary>
    public bool Freed => WorldState.Get(Id.Str()) && (!onlyForFinalCustscene || WorldState.Get("Dungeon5Destroyed") && !WorldState.Get("CreditSeen"));

    public NpcInteraction Interaction { get; private set; }
    public float DistanceGreet { get; private set; }
    public float DistanceLook { get; set; }

    protected bool hasGreeted;
    protected Vector2 directionOrigin;

    [SerializeField]
    bool onlyForFinalCustscene;

    void updateName()
    {
        name = id.Str();
    }

    protected override void Awake()
    {
        base.Awake();
        Interaction = GetComponent<NpcInteraction>();
        CrystalNpc.Freed += UpdateState;
        CheckNpcFree.Check += UpdateState;
        directionOrigin = Rotable.Direction;
        SetDistance();
    }

    protected override void OnGameLocationLoaded()
    {
        Fx.AddShipFx(this);
    }

    protected override void OnGameStateLoaded()
    {
        UpdateState();
    }

    public void SetDistance()
    {
        // The per-NPC distances replace the shared FxData defaults only when OverrideDistances is
        // set.
        DistanceLook = FxData.NpcFx[id].OverrideDistances ? FxData.NpcFx[id].OverrideDistanceLook : FxData.DistanceLook;
        DistanceGreet = FxData.NpcFx[id].OverrideDistances ? FxData.NpcFx[id].OverrideDistanceGreet : FxData.DistanceGreet;
    }

    protected override void MiniUpdate()
    {
        float distPlayer = Vector2.Distance(Player.Position, transform.position);
        // The 1.1 factor lets the greeting fire a little past DistanceGreet; for example 5 becomes
        // 5.5.
        if (distPlayer < DistanceGreet*1.1f && Player.Instance.Active && !hasGreeted)
        {
            // The Primordial Scarab also pops its dialog text, gated by WorldState.TryFlag on a
            // key built from dialogId.
            if(id == NpcIds.PrimordialScarab && WorldState.TryFlag("PrimordialDialogs" + dialogId))
            {
                UIManager.TextMessage.Pop(Loc.Get("Dialogs/"+dialogId), null, true, 1);
            }

            hasGreeted = true;
            NpcFx.Greet(Tweenable, Id, 1.12f, 1);
        }

        if (distPlayer < DistanceLook)
        {
            Rotable.RotateTowards(AIHelper.ToPlayer(transform));
        }
        else
        {
            // The greeting rearms only once the player is outside DistanceLook.
            hasGreeted = false;
            Rotable.RotateTowards(directionOrigin);
        }
    }

    public void UpdateState()
    {
        if(Freed && !gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            NpcFx.Wobble(transform, id);
        }

        if(!Freed && gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }
}
