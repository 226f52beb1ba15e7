/*
 * Bridge lock whose child tiles appear when it is unlocked; a non-permanent bridge never saves its
 * state and hides its tiles again whenever the player is restored.
 */
using UnityEngine;

public class BridgeLocked : Lock
{
    [SerializeField] private float timePerTile = -1;
    [SerializeField] private bool nonPermanent;
    private BridgeTile[] tiles;
    protected override void Awake()
    {
        base.Awake();
        tiles = GetComponentsInChildren<BridgeTile>();
    }
    protected override void OnPlayerRestored()
    {
        if (nonPermanent)
            UpdateState();

    }
    protected override void UpdateState()
    {
        for (int i = 0; i < tiles.Length; i++)
            tiles[i].SetState(!nonPermanent && Unlocked);
    }
    public override void Unlock()
    {
        if (!nonPermanent)
            WorldState.Set(name, true);

        // The default of -1 spreads the tile starts across one second: 4 tiles give 0.25 s steps,
        // so tile i starts at 0.25 * i.
        float time = timePerTile == -1 ? 1f / tiles.Length : timePerTile;
        Sounds.Play(Sfx.BridgeAppear);
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i].Appear(time * i);
        }

    }
}
