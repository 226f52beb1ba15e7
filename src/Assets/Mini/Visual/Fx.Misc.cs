/*
 * Gathers one-off game effects as static helpers: checkpoint and firework bursts, the
 * dungeon-cleanse cutscene, the dungeon 5 earthquake with its repeating player damage, fence raise
 * and lower animations, full-screen black and white fades, master audio filter presets, and
 * cleanup before a save slot loads. Timed work runs through DOTween tweens and sequences. Many of
 * them carry string ids so that OnLoadSaveSlot and Dungeon5EarthQuakeStop can kill them by id. A
 * screen fade kills any fade already running on the same image, so the latest call wins.
 * LateUpdate clears the per-frame sound flags every frame.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;
using UnityEngine.UI;

public partial class Fx
{
    /// <summary>
    /// OnLoadSaveSlot kills every tween tagged with this id.
    /// </summary>
    public const string TweenLevelUp = "TweenLevelUp";
    public const string TweenDelayPlayerActivation = "TweenDelayPlayerActivation";


    public static void CheckpointActivate(Checkpoint checkpoint)
    {
        Sounds.Play3D(Sfx.CheckpointActivation, checkpoint.transform);
        checkpoint.ParticleActivate.Play();
    }

    /// <summary>
    /// The sequence runs on unscaled time because of SetUpdate(true). Its steps are: white flash;
    /// dungeon collider off and camera on the dungeon; charge-up; cleanse burst with UpdateView;
    /// collider back on; cut through black to the final boss door; key socketed; cut back to the
    /// player. The appended intervals add up to about 19.1 s.
    /// </summary>
    public static Sequence DungeonCleanse(TransitionDungeonOutside dungeon)
    {
        // These two effects start at call time, not from inside the returned sequence.
        ScreenWhite(0, 1);
        BloomToBiomeSettings(1.25f);

        return DOTween.Sequence().SetUpdate(true)
        .AppendInterval(1.5f)
        .AppendCallback(delegate
        {
            // The collider stays off while the dungeon view changes and comes back on one second
            // after UpdateView.
            dungeon.ColliderPhysic.enabled = false;
            CameraManager.Instance.Target = dungeon.transform;

            dungeon.ParticleCleanse1.Play();
            CameraFx.ShakePos(3, 0.1f, 50, true);
            PostProcessManager.Bloom(8, 3, 1.1f, true);
            Sounds.Play3D(Sfx.LoadUp, dungeon.transform, 1, 2);
            Sounds.Play3D(Sfx.ImpactDeepImpulse, dungeon.transform, 1, 0.5f);
        })
        .AppendInterval(3)
        .AppendCallback(delegate
        {
            CameraFx.ShakePos(0.25f, 1, 20, true);
            BloomToBiomeSettings(0.5f);
            dungeon.UpdateView();
            dungeon.ParticleCleanse2.Play();
            Sounds.Play(Sfx.PickupDungeonCleanse);
            Sounds.Play3D(Sfx.ExplosionRock, dungeon.transform);
            Sounds.Play3D(Sfx.PlayerBomb, dungeon.transform);
            Sounds.Play3D(Sfx.PlayerBombTop, dungeon.transform);
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            dungeon.ColliderPhysic.enabled = true;
        })
        .AppendInterval(2.5f)
        .AppendCallback(delegate
        {
            ScreenBlack(1, 1);
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            CameraManager.SetTargetAndPos(BossDoorFinal.Instance.MidPoint);
        })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            ScreenBlack(0, 1);
            Sounds.Play(Sfx.NewBossKeySocketed);
            CameraFx.Zoom(FxData.Camera.NewBossKeySocket);
            CameraFx.ShakePosIn(4.1f, 0.07f, 26, 20, true);
        })
        .AppendInterval(4.12f)
        .AppendCallback(delegate
        {
            BossDoorFinal.Instance.SocketTheNewKey();
        })
        .AppendInterval(3)
        .AppendCallback(delegate
        {
            ScreenBlack(1, 1);
        })
        .AppendInterval(1)
        .AppendCallback(delegate
        {
            CameraManager.SetTargetAndPos(Player.Instance.transform);
        })
        .AppendInterval(0.5f)
        .AppendCallback(delegate
        {
            ScreenBlack(0, 1);
        })
        .AppendInterval(1f);
    }

    /// <summary>
    /// Set by Dungeon5EarthQuake and cleared only by Dungeon5EarthQuakeStop, which does nothing
    /// while the flag is false.
    /// </summary>
    public static bool EarthQuakeActive { get; private set; } = false;
    /// <summary>
    /// ToKillOnLoad tags tweens that must not outlive loading a save. TweenEarthquakeDmg tags the
    /// pending damage timers.
    /// </summary>
    public const string ToKillOnLoad = "TweenIdToKillOnLoad", TweenEarthquakeDmg = "TweenEarthquakeDmg";

    /// <summary>
    /// Running total of the random delays scheduled since the last initial HurtPlayerEarthQuake
    /// call.
    /// </summary>
    static float HurtIntervalCount;

    public static void Dungeon5EarthQuake()
    {
        EarthQuakeActive = true;
        Sounds.Play(Sfx.Earthquake);
        ParticlesAmbientManager.Instance.Dungeon5EarthQuake.Play();
        // The ramp-in shake is tagged ToKillOnLoad, and its OnComplete starts a second, longer
        // shake.
        CameraFx.ShakePosIn(10, 0.25f, 50, 20, false).OnComplete(() => CameraFx.ShakePos(35, 0.3f, 50)).SetId(ToKillOnLoad);
    }

    public static void Dungeon5EarthQuakeStop()
    {
        if(EarthQuakeActive)
        {
            EarthQuakeActive = false;
            // Killing by id cancels the pending HurtPlayerCheck, so no further damage is
            // scheduled.
            DOTween.Kill(TweenEarthquakeDmg);
            ParticlesAmbientManager.Instance.Dungeon5EarthQuake.Stop();
            Sounds.Fade(Sfx.Earthquake, 0, 1.5f);
        }
    }

    /// <summary>
    /// Reactivates the target at its local origin. The From() tweens then make it pop up from 0.4
    /// below and wobble in from 0.13 to the left.
    /// </summary>
    static void FencePopPos(Transform target)
    {
        target.gameObject.SetActive(true);
        target.localPosition = Vector3.zero;
        if(target == null)
        {
            Debug.LogError("It was FencePopPos !!");
        }
        target.DOLocalMoveY(-0.4f, 0.35f).SetEase(Ease.OutBack).From();
        target.DOLocalMoveX(-0.13f, 0.2f).SetEase(FxData.Map.FencesShake).From();
    }

    /// <summary>
    /// Raises the current location's fence tilemap, plus an optional extra fence object, fading
    /// each from alpha 0 to 1 over 0.25 s. The HUD trap overlay appears only when showHudFences is
    /// true.
    /// </summary>
    public static void FenceOn(bool showHudFences = true, Transform fenceExtra = null)
    {
        Sounds.Play(Sfx.GroundCrack);

        Tilemap fence = LocationManager.Current.Fence;

        if (showHudFences)
        {
            UIManager.HUD.TrapBlur.DOFade(0.3f, 0.5f);
            UIManager.HUD.TrapShadow.DOFade(0.15f, 0.5f);
            UIManager.HUD.TrapSpikes.transform.DOScale(1, 0.5f).SetEase(Ease.OutBack);
        }

        Sounds.Play(Sfx.FenceOn);
        FencePopPos(fence.transform);
        // From(0, true, false) sets alpha to 0 at once, then tweens it up to 1.
        DOTween.ToAlpha(() => fence.color, x => fence.color = x, 1, 0.25f).From(0, true, false).SetEase(Ease.OutCubic);

        if (fenceExtra != null)
        {
            FencePopPos(fenceExtra);
            // includeInactive is true, so sprites under disabled children also fade in.
            SpriteRenderer[] srs = fenceExtra.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < srs.Length; i++)
            {
                SpriteRenderer sr = srs[i];
                DOTween.ToAlpha(() => sr.color, x => sr.color = x, 1, 0.25f).From(0, true, false).SetEase(Ease.OutCubic);
            }
        }
    }

    /// <summary>
    /// Reverses FenceOn: hides the HUD overlay, sinks the fence by 0.28, fades it to 0 over 0.35 s
    /// and deactivates it when the fade completes. FenceOn later re-enables and re-centres it.
    /// </summary>
    public static void FenceOff(Transform fenceExtra = null)
    {
        UIManager.HUD.TrapBlur.DOFade(0, 0.5f);
        UIManager.HUD.TrapShadow.DOFade(0, 0.5f);
        UIManager.HUD.TrapSpikes.transform.DOScale(UIManager.HUD.TrapSpikesScaleBase, 0.5f);


        Tilemap fence = LocationManager.Current.Fence;
        Sounds.Play(Sfx.FenceOff);

        if (fence.transform == null)
        {
            Debug.LogError("It was fence !!");
        }
        fence.transform.DOLocalMoveY(-0.28f, 0.35f).SetEase(Ease.InBack);
        DOTween.ToAlpha(() => fence.color, x => fence.color = x, 0, 0.35f).From(1, true, false).SetEase(Ease.InCubic).OnComplete(delegate
        {
            fence.gameObject.SetActive(false);
        });

        if (fenceExtra != null)
        {
            fenceExtra.DOLocalMoveY(-0.28f, 0.35f).SetEase(Ease.InBack);
            SpriteRenderer[] srs = fenceExtra.GetComponentsInChildren<SpriteRenderer>(true);
            for (int i = 0; i < srs.Length; i++)
            {
                SpriteRenderer sr = srs[i];
                DOTween.ToAlpha(() => sr.color, x => sr.color = x, 0, 0.35f).From(1, true, false).SetEase(Ease.InCubic).OnComplete(delegate
                {
                    fenceExtra.gameObject.SetActive(false);
                });
            }
        }
    }

    public static void Firework()
    {
        // Scale is random in 3 to 5.5, and coef maps it to 0.545 to 1, so larger bursts shake
        // harder. For example, scale 4.4 gives coef 0.8 and shake values 0.34 and 0.12. coef is
        // also passed to Play3D.
        Vector2 pos = CameraManager.Camera.RandomPos(4, 2.5f);
        float scale = Random.Range(3f, 5.5f);
        float coef = scale / 5.5f;
        CameraFx.ShakePos(0.1f + (0.3f * coef), 0.04f + (0.1f * coef));
        ParticleSystem particle = ParticleMaster.Play(Particles.FireworkCrystal, pos).SetScale(scale);
        Sounds.Play3D(Sfx.Firework, particle.transform, coef);
    }

    /// <summary>
    /// Schedules one HurtPlayerCheck after a random 3 to 7.5 s. The check reschedules itself, so
    /// initialCall resets the total only when the chain starts.
    /// </summary>
    public static void HurtPlayerEarthQuake(bool initialCall = false)
    {
        if(initialCall)
        {
            HurtIntervalCount = 0;
        }
        float delay = Random.Range(3f, 7.5f);
        HurtIntervalCount += delay;
        DOVirtual.DelayedCall(delay, HurtPlayerCheck).SetId(TweenEarthquakeDmg);
    }

    /// <summary>
    /// Damage is dealt only while HP is above 1, so this chain never takes the last point, and it
    /// ends once HP reaches 1. For example, delays of 5, 6, 7, 8 and 5 sum to 31: the fifth check
    /// still deals damage but schedules nothing more.
    /// </summary>
    static void HurtPlayerCheck()
    {
        if(Player.Instance.Destroyable.HpCurr > 1)
        {
            Player.Instance.Destroyable.GetDamaged(1);
            if(HurtIntervalCount < 30) // always stop it after first few secs
            {
                HurtPlayerEarthQuake();
            }
        }
    }

    /// <summary>
    /// Clears transient effects before a save loads. It kills tweens by id, sleeps particles and
    /// recycles the pickup-text, drop, stain and mini-particle pools.
    /// </summary>
    public static void OnLoadSaveSlot()
    {
        DOTween.Kill(ToKillOnLoad);
        DOTween.Kill(TweenEarthquakeDmg);
        DOTween.Kill(TweenLevelUp);

        ParticleMaster.SleepAll();

        textPopPickup.RecycleAll();

        foreach (var pool in DropPools.Values)
        {
            pool.RecycleAll();
        }

        foreach (var pool in ExplosionStainPools)
        {
            pool.RecycleAll();
        }

        foreach (var pool in MiniParticlesPools.Values)
        {
            pool.RecycleAll();
        }
    }

    /// <summary>
    /// Full-screen overlays used by ScreenBlack and ScreenWhite. They must be set before the first
    /// fade call.
    /// </summary>
    static Image blackScreen, whiteScreen;

    public static Tweener ScreenBlack(float endValue, float duration, Ease ease = Ease.Linear)
    {
        // Killing first stops overlapping fades from fighting. SetUpdate(true) keeps the fade
        // running on unscaled time.
        blackScreen.DOKill();
        return blackScreen.DOFade(endValue, duration).SetEase(ease).SetUpdate(true);
    }

    public static Tweener ScreenWhite(float endValue, float duration, Ease ease = Ease.Linear)
    {
        whiteScreen.DOKill();
        return whiteScreen.DOFade(endValue, duration).SetEase(ease).SetUpdate(true);
    }

    public static Sequence ScreenWhitePulse(float intensity, float duration, Ease easeFadeIn = Ease.InSine, Ease easeFadeOut = Ease.OutSine)
    {
        // Fades up to intensity times the user's screen-flash setting over half the duration, then
        // back to 0 over the other half. For example, intensity 0.8, setting 0.5 and duration 1
        // peak at alpha 0.4 after 0.5 s.
        return DOTween.Sequence().SetUpdate(true).Append(ScreenWhite(intensity * UserSettingsData.ScreenFlash, duration * 0.5f, easeFadeIn)).Append(ScreenWhite(0, duration * 0.5f, easeFadeOut));
    }

    /// <summary>
    /// Turns the master low-pass and reverb filters off. SetAudioFxForIntro turns them back on.
    /// </summary>
    public static void SetAudioFxToNormal()
    {
        MasterLowPass.cutoffFrequency = 250;
        MasterLowPass.enabled = MasterReverb.enabled = false;
    }

    public static void SetAudioFxForIntro()
    {
        MasterLowPass.lowpassResonanceQ = 2.5f;
        MasterLowPass.enabled = MasterReverb.enabled = true;
    }

    static void killSpritesTween(SpriteRenderer[] sprites)
    {
        foreach (SpriteRenderer item in sprites)
        {
            DOTween.Kill(item.color);
            DOTween.Kill(item);
        }
    }

    private void LateUpdate()
    {
        // The keys are copied with ToList because writing through the indexer while enumerating
        // Keys would invalidate the enumerator.
        foreach (string key in Sounds.PlayedThisFrame.Keys.ToList())
        {
            Sounds.PlayedThisFrame[key] = false;
        }
    }
}
