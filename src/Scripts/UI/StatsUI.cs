/*
 * Lets the player spend stats points on stat levels and take them back. Start binds each child
 * StatsView, in hierarchy order, to the stat at the same index of PlayerHelper.StatsUIOrder. Using
 * a view's button upgrades its stat, and the Downgrade input refunds the selected view while the
 * inventory is open. Both refresh the player's stats and every view.
 */
using UnityEngine;

public class StatsUI : MonoBehaviour
{
    public StatsView[] StatsViews { get; private set; }

    private void Awake()
    {
        StatsViews = GetComponentsInChildren<StatsView>(true);

        PlayerInputs.Downgrade += Downgrade;
    }

    private void Start()
    {
        for (int i = 0; i < StatsViews.Length; i++)
        {
            StatsView view = StatsViews[i];

            // StatsUIOrder needs at least as many entries as there are views, or this index
            // throws.
            view.Set(PlayerHelper.StatsUIOrder[i]);

            // The view is declared inside the loop, so each lambda captures its own view and
            // upgrades only that stat.
            view.Button.Used += b => Upgrade(view);
        }
    }

    private void Upgrade(StatsView view)
    {
        if (!PlayerHelper.CanAfford(view.Id) || PlayerHelper.IsMaxed(view.Id))
        {
            UIAnimation.Denied(view.Button.Element);
            return;
        }

        // The cost depends only on the stat id, so an upgrade followed by a downgrade restores the
        // points: with a cost of 2, spend 2 and then get 2 back.
        PlayerState.SetStatsPoint(-PlayerData.GetStatsCost(view.Id));
        PlayerState.SetStatsLevel(view.Id, 1);

        view.StatsUp();

        Player.Instance.UpdateStats();

        UpdateView();
    }

    // Gives back the points of the selected stats' last level
    private void Downgrade()
    {
        if (this == null || !UIManager.Inventory.IsOpen)
            return;

        StatsView view = UISelection.Get<StatsView>();

        if (view == null || PlayerState.StatsLevel[view.Id] <= 0)
            return;

        PlayerState.SetStatsLevel(view.Id, -1);
        PlayerState.SetStatsPoint(PlayerData.GetStatsCost(view.Id));

        Sounds.Play(Sfx.MenuCancelLite);

        Player.Instance.UpdateStats();

        UpdateView();
    }

    public void UpdateView()
    {
        foreach (var view in StatsViews)
        {
            view.UpdateView();
        }
    }
}
