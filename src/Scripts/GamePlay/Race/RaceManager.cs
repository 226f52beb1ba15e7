/*
 * A timed checkpoint race. Lighting a RaceCheckpoint starts the race when the timer is idle or the
 * torch is a start checkpoint. Lighting every checkpoint while a target is set stops the race as a
 * success, optionally saves the race name in WorldState, and unlocks the target locks after a
 * delay. The Timer counts in MusicLoopDuration steps so each step can play a countdown sound.
 * Timer completion or a player restore stops the race as a failure, which unlights every torch.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public class RaceManager : MiniBehaviour, IUnlocker
{
    [SerializeField]
    bool travelingToTarget = true;
    [SerializeField]
    bool saveCompletion = true;
    [SerializeField]
    Lock target;
    [SerializeField]
    Lock targetBis;

    [SerializeField]
    float duration;
    [SerializeField]
    bool titleMusic;

    const float MusicLoopDuration = 2.7247f;

    RaceCheckpoint[] torchGroup;
    
    Timer timer;

    Transform IUnlocker.transform => transform;
    public Lock Target => target;
    public Lock TargetBis => targetBis;

    public bool Running { get; private set; }

    public bool Completed => WorldState.Get(name);

    /// <summary>
    /// Whole seconds left, from the loops not yet played: with 11 loops and 3 done, 8 * 2.7247 =
    /// 21.8 truncates to 21.
    /// </summary>
    int timeLeft => (int)((timer.LoopTotal - timer.LoopCurrent)*MusicLoopDuration);

    protected override void Awake()
    {
        base.Awake();

        timer = gameObject.AddComponent<Timer>();
        // The loop count is the duration in music loops, rounded: a 30 s duration gives 30 /
        // 2.7247 ≈ 11.01, so 11 loops.
        timer.Set(MusicLoopDuration, Mathf.RoundToInt(duration / MusicLoopDuration), false);
        timer.LoopStarted += ManageMusicLoop;
        timer.Completed += () => StopRace(false);

        torchGroup = GetComponentsInChildren<RaceCheckpoint>();
        foreach (RaceCheckpoint torch in torchGroup)
        {
            torch.Lit += OnTorchLit;
        }
    }

    protected override void OnGameStateLoaded()
    {
        // Runs before the torches are set, so a race reset here shows unlit torches and can be run
        // again.
        RestoreWorldStateIfTargetLocked();
        foreach (RaceCheckpoint torch in torchGroup)
        {
            torch.SetState(Completed);
        }
    }

    protected override void OnPlayerRestored()
    {
        if (Running)
        {
            StopRace(false);
        }
    }

    public void RestoreWorldStateIfTargetLocked()
    {
        if(Completed && target != null && !target.Unlocked)
        {
            Debug.Log("RestoreWorldStateIfTargetLocked: Restore race " + name + " because " + target.name + " was not unlocked");
            WorldState.Set(name, false);
        }
    }

    void ManageMusicLoop()
    {
        if(titleMusic)
        {
            return;
        }

        // The suffix rises as time runs out: under 20% of duration left plays 5, under 40% plays
        // 4, and so on, up to 1.
        Sounds.Play(Sfx.RaceTime.ToString() + (timeLeft < duration * 0.2f ? "5" : timeLeft < duration*0.4f ? "4" : timeLeft < duration * 0.6f ? "3" : timeLeft < duration * 0.8f ? "2" : "1"));
    }

    void OnTorchLit(bool isStartCheckpoint)
    {
        if (Completed)
        {
            return;
        }

        // A start checkpoint restarts the race even while it runs, which unlights the other
        // torches.
        if (!timer.Running | isStartCheckpoint)
        {
            StartRace();
        }

        bool success = true;
        foreach (RaceCheckpoint torch in torchGroup)
        {
            if (!torch.Activated)
            {
                success = false;
            }
        }

        // With no target the race never ends as a success; only the timer or a restore stops it.
        if (success && target != null)
        {
            StopRace(true);
            if(saveCompletion)
            {
                WorldState.Set(name, true);
            }
            DOVirtual.DelayedCall(1.8f, UnlockTarget, true);
            // The player stays inactive through the unlock; only the non-traveling branch of
            // UnlockTarget reactivates it here.
            Player.Instance.SetActive(false);
        }
    }

    void StartRace()
    {
        foreach (RaceCheckpoint torch in torchGroup)
        {
            if (!torch.IsStartCheckpoint)
            {
                torch.SetState(false);
            }
        }

        // Silences all five countdown variants that may still be playing from an earlier run.
        for (int i = 1; i <= 5; i++)
        {
            Sounds.Stop(Sfx.RaceTime.Str() + i);
        }

        Sounds.Play(Sfx.RaceTimerStart);
        // Cancels a music resume still pending from the previous StopRace, so music does not
        // restart mid-race.
        DOTween.Kill(TweenResumeMusicAfterRace);
        if (titleMusic)
        {
            Music.Play(Clips.TitleScreen, true);
        }
        else
        {
            Music.Pause();
        }

        Running = true;
        timer.StartCount(0);
    }

    void StopRace(bool success)
    {
        if(!titleMusic)
        {
            // The music resumes after 3 s on success and 1.8 s on failure.
            DOVirtual.DelayedCall(success ? 3 : 1.8f, Music.Resume, false).SetId(TweenResumeMusicAfterRace);
        }
        
        else
        {
            Music.Stop();
        }

        Running = false;
        timer.Stop();

        if (!success)
        {
            foreach (RaceCheckpoint torch in torchGroup)
            {
                torch.SetState(false);
            }
        }
        Fx.RaceEnd(success);
    }

    void UnlockTarget()
    {
        Sounds.Play(Sfx.Secret, 1, null, 1.2f);
        if (travelingToTarget)
        {
            CameraManager.Instance.Traveling(target.transform.position, FxData.Traveling.Unlock, UnlockTargets);
        }
        else
        {
            UnlockTargets();
            Player.Instance.SetActive(true);
        }
    }

    void UnlockTargets()
    {
        if(targetBis != null)
        {
            targetBis.Unlock();
        }
        target.Unlock();
    }

    const string TweenResumeMusicAfterRace = nameof(TweenResumeMusicAfterRace);
}
