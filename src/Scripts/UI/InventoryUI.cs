/*
 * Opens and closes the inventory screen. Open fades it in, scales the skill and upgrade views up,
 * selects the first stats view and refreshes every sub-panel. Close reverses the fade and the
 * scaling. The child panels are cached in Awake, including inactive ones.
 */
using UnityEngine;

public class Inventory : MonoBehaviour, IScreen
{
    [SerializeField]
    private ParticleSystem particleHexaBlue;
    private ItemUI itemView;
    private StatsUI statsUI;
    private ModulesUI modulesUI;
    private KeysUI keysUI;
    public PlayerUpgradeView PlayerUpgradeView { get; private set; }
    public bool IsOpen { get; private set; }

    private void Awake()
    {
        // IsOpen starts true, so the first Close goes through instead of returning early.
        IsOpen = true;

        itemView = GetComponentInChildren<ItemUI>(true);
        statsUI = GetComponentInChildren<StatsUI>(true);
        modulesUI = GetComponentInChildren<ModulesUI>(true);
        keysUI = GetComponentInChildren<KeysUI>(true);
        PlayerUpgradeView = GetComponentInChildren<PlayerUpgradeView>(true);
    }

    public void Open()
    {
        IsOpen = true;

        // A prompt offering the inventory action is dismissed once the inventory itself opens.
        if (Player.Instance.InputPrompt.Action == "Inventory")
            Player.Instance.InputPrompt.PopOut();

        UIAnimation.Fade(1f, this);

        foreach (var skill in itemView.SkillViews)
        {
            UIAnimation.Scale(skill.transform, 1);
        }

        UIAnimation.Scale(PlayerUpgradeView.transform, 1);

        UISelection.Set(statsUI.StatsViews[0]);

        itemView.UpdateView();
        statsUI.UpdateView();
        modulesUI.UpdateView();
        keysUI.UpdateView();
        PlayerUpgradeView.UpdateView();
    }

    public void Close()
    {
        // Repeated Close calls do nothing after the first, while Open has no such check and
        // replays its animations on each call.
        if (!IsOpen)
            return;

        IsOpen = false;

        UIAnimation.Fade(0f, this);

        foreach (var skill in itemView.SkillViews)
        {
            UIAnimation.Scale(skill.transform, 0);
        }

        UIAnimation.Scale(PlayerUpgradeView.transform, 0);
    }
}
