/*
 * Pickup that raises one Stats value. Collect marks the object in WorldState, applies the stat and
 * saves at once. EndCollect hides the pickup and then branches on the stat. Hp freezes the player
 * and the game until the shard pop-up finishes. Energy pops its view. The three power stats raise
 * PowerCollected and a one-time message.
 */
using UnityEngine;
using System;
using DG.Tweening;

public class StatsPickup : Pickup
{
    [SerializeField] private Stats statsId;
    [SerializeField] private uint level;
    public Stats StatsId => statsId;
    public uint Level => level;

    public static event Action PowerCollected;

    private void UpdateEditorView()
    {
        gameObject.name = string.Concat(gameObject.scene.name, statsId.ToString(), level.ToString());
    }

    public override void Collect()
    {
        base.Collect();

        WorldState.Set(name, true);
        PlayerState.SetStatsLevel(statsId, 1);
        SaveManager.StoreSaveFile(true);
    }

    protected override void EndCollect()
    {
        CameraManager.ForwardTiltToggled = true;

        if (sound != null)
        {
            sound.SetActive(false);
        }

        gameObject.SetActive(false);

        // The Hp path returns early. Its stats refresh, which also updates current HP, and its
        // reactivation happen only in the pop-up's completion callback, and no prompt is shown.
        if (statsId == Stats.Hp)
        {
            Player.Instance.SetActive(false, true);
            UIManager.HUD.HpShardPopUp.Show().OnComplete(() =>
            {
                FireEndedCollect();
                Player.Instance.UpdateStats(true);
                Player.Instance.SetActive(true, true);
            });
            return;
        }
        else if (statsId == Stats.Energy)
        {
            Player.EnergyUpView.Pop();
        }

        FireEndedCollect();
        Player.Instance.SetActive(true, true);
        Player.Instance.UpdateStats();

        if (statsId == Stats.PowerAllyLevel || statsId == Stats.PowerBombLevel || statsId == Stats.PowerSlowLevel)
        {
            PowerCollected?.Invoke();
            // TryFlag gates the message on the FirstPowerCollected world flag.
            if (WorldState.TryFlag("FirstPowerCollected"))
            {
                    UIManager.TextMessage.Pop(I2.Loc.ScriptLocalization.Dialogs.PowerFound);
            }
        }

        ShowPrompt();
    }

    private void ShowPrompt()
    {
        // Only a level-0 BulletNumber pickup shows the Shoot prompt.
        if (Level != 0) return;

        if (StatsId == Stats.BulletNumber)
        {
            Player.Instance.InputPrompt.PopIn("Shoot", "Shoot");
        }
    }
}
