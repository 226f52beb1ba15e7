/*
 * Drives a debug-only cheat console for the game. Awake stores the singleton and finds the log,
 * state readout and help panel under this object. Init subscribes one handler to each debug input
 * action, and only in debug builds; it must run after PlayerInputs.Controls exists. Most handlers
 * return early through preventDebug, and each change is reported by Feedback, which plays a sound
 * and fades a log message. Update refreshes the state readout and turns the free camera on from
 * stick input once Init has run.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.Rendering;
using System.Linq;
using DG.Tweening;
using TMPro;
using UnityEngine.UI;

public class DebugTool : MonoBehaviour
{

    /// <summary>
    /// Shared modifier: while DebugAlt is held past 0.4, many cheats use larger steps (10 instead
    /// of 1, or 5 checkpoints). It reads false until Controls has been created.
    /// </summary>
    public static bool HoldDebugAlt => PlayerInputs.Controls != null && PlayerInputs.Controls.Debug.DebugAlt.ReadValue<float>() > 0.4f;
    /// <summary>
    /// Static so other code can read it; only the GodMode action changes it.
    /// </summary>
    public static bool GodModOn { get; private set; }
    public static DebugTool Instance { get; private set; }
    private int checkpointIndex;
    /// <summary>
    /// Filled on the first SetCheckpoint call and then kept, so checkpoints created later are not
    /// included.
    /// </summary>
    private Checkpoint[] checkpoints;
    private bool debugLocked;
    private bool initialized;
    private bool unlockedAllNpc;
    private TMP_Text log;
    private TMP_Text gameState;
    private Controls.DebugActions control;
    private Image debugInfoPanel;
    /// <summary>
    /// Starts at 0, so the first TimeScaleSet press gives 0.2.
    /// </summary>
    private float timeScaleRatio;
    /// <summary>
    /// Toggled by the Invincible action, which copies it into the player's Destroyable.Invincible.
    /// </summary>
    public static bool PlayerVideoMode { get; private set; }
    /// <summary>
    /// Blocks most cheats while the console is locked, the game is paused or no player exists.
    /// </summary>
    private bool preventDebug => debugLocked || PauseManager.IsPaused || !Player.Instance;

    void Awake()
    {
        Instance = this;
        debugInfoPanel = gameObject.GetComponentNamed<Image>("DebugInfo", true);
        // The help panel starts hidden; DebugControlShow toggles it.
        debugInfoPanel.gameObject.SetActive(false);
        log = gameObject.GetComponentNamed<TMP_Text>("Log", true);
        gameState = gameObject.GetComponentNamed<TMP_Text>("GameState", true);
    }

    public void Init()
    {
        // In other builds nothing is subscribed and initialized stays false, so Update only clears
        // the readout.
        if (!GameManager.BuildSettings.DebugMode)
            return;
        
        initialized = true;
        control = PlayerInputs.Controls.Debug;
        control.CheckpointNext        .performed += _ => SetCheckpoint(1);
        control.CheckpointPrev        .performed += _ => SetCheckpoint(-1);
        control.StatsPointDown        .performed += _ => SetStatsPoint(false);
        control.StatsPointUp          .performed += _ => SetStatsPoint(true);
        // The panel, tilt, HUD, invincibility, lock, FPS and emote handlers skip preventDebug, so
        // they still work while paused or locked.
        control.DebugControlShow      .performed += _ => debugInfoPanel.gameObject.SetActive(!debugInfoPanel.gameObject.activeSelf);
        control.CamToggleTilt         .performed += _ =>
        {
            // The message is built from the value before the toggle, so it reports the new state.
            Feedback(!CameraManager.ForwardTiltToggled, "Cam Tilt Forwards " + (!CameraManager.ForwardTiltToggled ? "ON" : "OFF"));
            CameraManager.ForwardTiltToggled = !CameraManager.ForwardTiltToggled;
        };
        control.HUDToggle             .performed += _ =>
        {
            Feedback(!UIManager.HUD.gameObject.activeSelf, "HUD " + (!UIManager.HUD.gameObject.activeSelf ? "ON" : "OFF"));
            UIManager.HUD.gameObject.SetActive(!UIManager.HUD.gameObject.activeSelf);
        };
        control.Invincible            .performed += _ =>
        {
            PlayerVideoMode = !PlayerVideoMode;
            Player.Instance.Destroyable.Invincible = PlayerVideoMode;
            Feedback(PlayerVideoMode, "Invincibility + No XP + Infinite power = " + (PlayerVideoMode ? "ON" : "OFF"));
        };
        // DebugLock does not check preventDebug, which is what lets a second press release the
        // lock.
        control.DebugLock             .performed += _ =>
        {
            debugLocked = !debugLocked;
            PostProcessManager.PrintShadowHighlightValues();
            Feedback(debugLocked, "Debug " + (debugLocked ? "LOCKED" : "UNLOCKED"));
        };
        control.UnlockAllNpc          .performed += _ =>
        {
            if(preventDebug) return;
            // Every NpcIds flag and NpcTiny0 to NpcTiny19 get the opposite of unlockedAllNpc,
            // which then flips, so presses alternate between all true and all false.
            foreach (var nameNPC in EnumHelper.ToArray<NpcIds>())
                WorldState.Set(nameNPC.Str(), !unlockedAllNpc);
            for (var i = 0; i < 20; i++)
                WorldState.Set("NpcTiny" + i, !unlockedAllNpc);
            unlockedAllNpc = !unlockedAllNpc;
        };
        control.BattleClear           .performed += _ =>
        {
            if (preventDebug || !EncounterClose.Current)
            {
                return;
            }
            
            Feedback(true, "Clear fight");
            Sounds.Play(Sfx.ExplosionEnemy + "2");
            foreach (var se in EncounterClose.Current.GetComponentsInChildren<Enemy>())
            {
                // Enemies whose name contains "Solid" are left alone. All others are turned off
                // both as an Enemy and as a GameObject.
                if(se.name.Contains("Solid"))
                    continue;
                
                se.SetActive(false);
                se.gameObject.SetActive(false);
            }
        };
        control.WorldRestore          .performed += _ =>
        {
            if(preventDebug) return;
            Feedback(true, "World Restore");
            // The defaults are copied into a new dictionary, so later Set calls leave Default
            // unchanged. The position is read before Restore and applied again afterwards, so the
            // player stays in place.
            WorldState.State = new Dictionary<string, bool>(WorldState.Default);
            var pos = (Vector2)Player.Position;
            Player.Instance.Restore(false, true);
            Player.Instance.SetPos(pos, Vector2.up);
        };
        control.GodMode               .performed += _ =>
        {
            if(preventDebug) return;
            GodModOn = !GodModOn;
            Feedback(GodModOn, "God mode " + (GodModOn ? " ON" : " OFF"));
            // While on, the collider, hitbox and surface sensor objects move to the Default layer;
            // when off, each returns to its own layer.
            Player.Instance.ColliderPhysic.gameObject.SetLayer(GodModOn ? SRLayers.Default : SRLayers.PlayerPhysic);
            Player.Instance.gameObject.SetLayer(GodModOn ? SRLayers.Default : SRLayers.PlayerHitbox);
            Player.Instance.SurfaceHandler.gameObject.SetLayer(GodModOn ? SRLayers.Default : SRLayers.SurfaceSensor);
        };
        control.IncreaseXp            .performed += _ =>
        {
            if(preventDebug) return;
            // These calls act as deltas, which is how DecreaseCrystal reaches zero by passing the
            // negated amount. With Alt held this gives 10 crystals, 10 stat points and 50 XP;
            // without it, 1, 1 and 5.
            PlayerState.SetCurrency(Currency.SuperCrystal, HoldDebugAlt ? 10 : 1);
            PlayerState.SetCurrency(Currency.Lore, 1);
            PlayerState.SetCurrency(Currency.Scarab, 1);
            PlayerState.SetStatsPoint(HoldDebugAlt ? 10 : 1);
            XpSystem.Instance.Increase(HoldDebugAlt ? 50 : 5);
            Sounds.Play(Sfx.DropXpCollect);
            Feedback(true, "Crystals ++");
        };
        control.DecreaseCrystal       .performed += _ =>
        {
            if(preventDebug) return;
            PlayerState.SetCurrency(Currency.SuperCrystal, -PlayerState.Currency[Currency.SuperCrystal]);
            PlayerState.SetCurrency(Currency.Lore, -PlayerState.Currency[Currency.Lore]);
            PlayerState.SetCurrency(Currency.Scarab, -PlayerState.Currency[Currency.Scarab]);
            PlayerState.SetStatsPoint(-PlayerState.StatsPoints);
            Feedback(false, "Zero crystals");
        };
        control.RestorePlayer         .performed += _ =>
        {
            if(preventDebug) return;
            Feedback(true, "Player Restored");
            Player.Energy.Restore();
            Player.Weapon.Restore();
            foreach (var power in EnumHelper.ToArray<Power>())
                Player.Powers.Reload(power);
            Player.Powers.ReloadOnHit();
            Player.Instance.Destroyable.Restore(false,false);
        };
        control.TimeScaleSet          .performed += _ =>
        {
            if(preventDebug) return;
            // The ratio cycles 0.2, 0.4, 0.6, 0.8, 1.0, then 1.2 exceeds 1.05 and becomes 0, which
            // freezes time. The 1.05 margin keeps the float sum near 1.0 from being cut.
            timeScaleRatio += 0.2f;
            if (timeScaleRatio > 1.05f)
                timeScaleRatio = 0;
            SGTime.Scale = timeScaleRatio;
            Feedback(true, "TimeScale = " + Mathf.Round(timeScaleRatio * 100) + "%");
        };
        control.UnlockAllSkill        .performed += _ =>
        {
            if(preventDebug) return;
            
            foreach (var skill in EnumHelper.ToArray<Skill>())
                PlayerState.SetSkill(skill, true);
            foreach (var module in EnumHelper.ToArray<Modules>())
                PlayerState.SetModule(module, true);
            // Sets Dungeon1CrystalBoss to Dungeon4CrystalBoss.
            for (var i = 1; i <= 4; i++)
                WorldState.Set("Dungeon" + i + "CrystalBoss", true);
            PlayerState.SetUniqueKey(KeyUse.Darker, true);
            PlayerState.SetUniqueKey(KeyUse.FinalBoss, true);
            PlayerState.SetUniqueKey(KeyUse.Scarab, true);
            Feedback(true, "Unlock all skills");
        };
        control.RemoveAllSkills       .performed += _ =>
        {
            if(preventDebug) return;
            foreach (var skill in EnumHelper.ToArray<Skill>())
                PlayerState.SetSkill(skill,false);
            // Refreshes the boost hold time after the skill set changes.
            Player.Control.UpdateBoostHoldTime(Skill.Dash);
            Feedback(false, "Removed all skills");
        };
        control.UnlockBoost           .performed += _ =>
        {
            if(preventDebug) return;
            PlayerState.SetSkill(Skill.Boost, true);
            Player.Control.UpdateBoostHoldTime(Skill.Dash);
            Feedback(true, "Boost Unlocked");
        };
        control.UnlockDash            .performed += _ =>
        {
            if(preventDebug) return;
            PlayerState.SetSkill(Skill.Dash, true);
            Player.Control.UpdateBoostHoldTime(Skill.Dash);
            Feedback(true, "Dash Unlocked");
        };
        control.UnlockSupershot       .performed += _ =>
        {
            if(preventDebug) return;
            PlayerState.SetSkill(Skill.Supershot, true);
            Feedback(true, "Supershot Unlocked");
        };
        control.UnlockHover           .performed += _ =>
        {
            if(preventDebug) return;
            PlayerState.SetSkill(Skill.Hover, true);
            Feedback(true, "Hover Unlocked");
        };
        control.ShowFPS               .performed += _ =>
        {
            // The state readout is shown or hidden along with the FPS counter.
            var f = gameObject.GetComponentInChildren<FPSDisplay.FPSCounter>(true).gameObject;
            f.SetActive(!f.activeSelf);
            gameState.gameObject.SetActive(f.activeSelf);
        };
        control.CamRestore            .performed += _ =>
        {
            if(preventDebug) return;
            Feedback(false, "Free cam OFF");
            // Update turns free cam back on as soon as free-move input passes 0.1.
            CameraManager.Instance.FreeCamControl = false;
        };
        control.CamZoomOut            .performed += _ =>
        {
            if(preventDebug) return;
            Zoom(-1);
        };
        control.CamZoomIn             .performed += _ =>
        {
            if(preventDebug) return;
            Zoom(1);
        };
        control.Emote1                .performed += _ => {Player.Emote.Play(Emotes.Tired);};
        control.Emote2                .performed += _ => {Player.Emote.Play(Emotes.Excited);};
        control.Emote3                .performed += _ => {Player.Emote.Play(Emotes.Greet);};
        control.Emote4                .performed += _ => {Player.Emote.Play(Emotes.Happy);};
        control.Emote5                .performed += _ => {Player.Emote.Play(Emotes.HappyPlus);};
        control.Emote6                .performed += _ => {Player.Emote.Play(Emotes.Hurt);};
        control.Emote7                .performed += _ => {Player.Emote.Play(Emotes.Ok);};
        control.Emote8                .performed += _ => {Player.Emote.Play(Emotes.Question);};
        control.Emote9                .performed += _ => {Player.Emote.Play(Emotes.Shameful);};
        control.Emote10               .performed += _ => {Player.Emote.Play(Emotes.Surprised);};
    }

    private void Zoom(int direction)
    {
        // The step is 1, or 4 while DebugAlt is past 0.1. A FreeZoomControl of 0 means no zoom has
        // been set, so both values restart at 9. Example: Alt plus zoom in after a reset gives 9 +
        // 4 = 13. Only orthographicSize is rounded.
        var z = direction * (control.DebugAlt.ReadValue<float>() > 0.1f ? 4 : 1);
        if (CameraManager.Instance.FreeZoomControl == 0)
            CameraManager.Instance.FreeZoomControl = CameraManager.Camera.orthographicSize = 9;
        CameraManager.Camera.orthographicSize += z;
        CameraManager.Instance.FreeZoomControl += z;
        CameraManager.Camera.orthographicSize = Mathf.RoundToInt(CameraManager.Camera.orthographicSize);
        Feedback(direction > 0, "Zoom = " + CameraManager.Camera.orthographicSize);
    }

    private void Feedback(bool positive, string text = "")
    {
        // The sound always plays; an empty text skips the log.
        Sounds.Play(positive ? Sfx.DebugPositive : Sfx.DebugNegative, 0.5f, 1.3f);
        
        if (text == "")
            return;
        
        // DOKill stops any fade still running, so a new message restarts at full alpha.
        // SetUpdate(true) runs the 2-second fade on unscaled time, so it still fades while the
        // time scale is 0.
        log.DOKill();
        log.alpha = 1;
        log.text = text;
        log.DOFade(0, 2).SetEase(Ease.InExpo).SetUpdate(true);
    }

    private void Update()
    {
        if (gameState != null)
        {
            // The readout is written even outside debug mode, as an empty string.
            gameState.text = !GameManager.BuildSettings.DebugMode?"":
                "State " + GameManager.State.Str() +
                ", Location:" + (LocationManager.Current ? LocationManager.Current.Id : "-") +
                "\nScale " + Time.timeScale +
                ", Game " + SGTime.GameFreezeScale +
                ", Pause " + SGTime.PauseScale +
                ", SlowMo " + SGTime.SlowMotionScale +
                ", GameSpeed " + SGTime.GameSpeedScale +
                "\nScreen " + UIManager.CurrentScreen;
        }
        if (!GameManager.BuildSettings.DebugMode || !initialized)
            return;

        var freeCam = control.CamFreeMove.ReadValue<Vector2>();
        // Free cam turns on when either axis passes 0.1 and it is currently off.
        if (!CameraManager.Instance.FreeCamControl &&
            (Mathf.Abs(freeCam.x) > 0.1f || Mathf.Abs(freeCam.y) > 0.1f))
        {
            Feedback(true, "Free cam ON");
            CameraManager.Instance.FreeCamControl = true;
        }
        // Holding both zoom inputs resets FreeZoomControl to 0, so the next Zoom starts again from
        // 9.
        if(control.CamZoomOut.ReadValue<float>() > 0.1f &&
                control.CamZoomIn.ReadValue<float>() > 0.1f)
            CameraManager.Instance.FreeZoomControl = 0;
    }

    private void SetStatsPoint(bool up)
    {
        if (preventDebug)
            return;
        foreach (var stats in EnumHelper.ToArray<Stats>())
            ChangeStats(stats, up);
        Feedback(up, "ALL stats " + (up?"UP":"DOWN"));
        // Stats are recomputed once, after every stat has been changed.
        Player.Instance.UpdateStats(false);
    }

    private void ChangeStats(Stats stats, bool up)
    {
        // The step is 1, or 10 with Alt. A stat goes up only while below its LevelMax and down
        // only while above 0, judged by the level before the step.
        var value = HoldDebugAlt ? 10 : 1;
        if (up && PlayerState.StatsLevel[stats] < PlayerData.GetStatsData(stats).LevelMax)
            PlayerState.SetStatsLevel(stats, value);
        else if (!up && PlayerState.StatsLevel[stats] > 0)
            PlayerState.SetStatsLevel(stats, -value);
    }
    private void SetCheckpoint(int direction)
    {
        if (preventDebug)
            return;
        if (checkpoints == null)
        {
            checkpointIndex = 0;
            // The index resets to 0 on the first fill, so the first press already moves off it.
            // The search includes inactive checkpoints.
            checkpoints = FindObjectsOfType<Checkpoint>(true);
        }
        checkpointIndex += direction * (HoldDebugAlt ? 5 : 1);
        // Out-of-range values jump to an end instead of wrapping by the remainder. Example: with
        // 10 checkpoints, 8 + 5 = 13 becomes 0, and 2 - 5 becomes 9.
        if (checkpointIndex < 0)
            checkpointIndex = checkpoints.Length - 1;
        else if (checkpointIndex >= checkpoints.Length)
            checkpointIndex = 0;
        // Sets the checkpoint first, then its location, then moves the camera and the player to
        // its position.
        Checkpoint.Current = checkpoints[checkpointIndex];
        LocationManager.SetLocation(Checkpoint.Current.Location.Id);
        CameraManager.Instance.transform.position =
        Player.Instance.transform.position = Checkpoint.Current.transform.position;
    }
}
