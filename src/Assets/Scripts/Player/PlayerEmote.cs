/*
 * Plays player emotes as a mix of particle bursts, an optional sound, an optional crystal shine
 * and a motion tween on the player's tweenable transform. Play resolves Random and then either
 * plays the emote at once or schedules it through a single delayed call. PlayEmote maps each emote
 * to one Express call plus Shake, Squish or Spin. Each motion helper kills its earlier tween by
 * string id and resets its transform channel first, so repeated emotes restart rather than stack.
 * The particle references are filled in Awake, which must run before any emote plays.
 */
#region

using System;
using DG.Tweening;
using UnityEngine;

#endregion

public class PlayerEmote : MonoBehaviour
{
    #region components

    ShineEffect crystalShine;
    ParticleSystem emoteCircle;
    ParticleSystem emoteCircleLarge;
    ParticleSystem emoteSparks;
    ParticleSystem emoteSparksLarge;
    ParticleSystem emoteSweat;
    ParticleSystem emoteSweatLarge;
    ParticleSystem emoteSweatMid;
    ParticleSystem SpiritDashParticles;

    #endregion

    #region members

    enum Circle
    {
        None,
        Tiny,
        Wide,
        Red,
    }

    enum Drop
    {
        None,
        Sparks,
        SparksLarge,
        Sweat,
        SweatLarge,
        SweatMid,
    }

    DG.Tweening.Tween delayedCallTween;
    /// <summary>
    /// Looked up on every access, so it always targets the current player instance's tweenable
    /// transform.
    /// </summary>
    Transform tweenable => Player.Instance.Tweenable;
    /// <summary>
    /// String ids that let each motion helper kill its own previous tween with DOTween.Kill.
    /// </summary>
    const string EmoteShakeTween = "EmoteShakeTween";
    const string EmoteSquishTween = "EmoteSquishTween";
    const string EmoteSpinTween = "EmoteSpinTween";
    /// <summary>
    /// The pool that Play draws from when it is asked for Emotes.Random.
    /// </summary>
    Emotes[] randomPossibleEmotes = {Emotes.Excited, Emotes.Happy, Emotes.Ok, Emotes.Question, Emotes.Surprised, Emotes.Tired};
    #endregion

    #region Mono

    void Awake()
    {
        // Each lookup is by child object name, so renaming a child in the scene leaves its field
        // unset.
        crystalShine = gameObject.GetComponentNamed<ShineEffect>("CrystalShineEffect");
        emoteCircle = gameObject.GetComponentNamed<ParticleSystem>("EmoteCircle");
        emoteCircleLarge = gameObject.GetComponentNamed<ParticleSystem>("EmoteCircleLarge");
        emoteSparks = gameObject.GetComponentNamed<ParticleSystem>("EmoteSparks");
        emoteSparksLarge = gameObject.GetComponentNamed<ParticleSystem>("EmoteSparksLarge");
        emoteSweat = gameObject.GetComponentNamed<ParticleSystem>("EmoteSweat");
        emoteSweatLarge = gameObject.GetComponentNamed<ParticleSystem>("EmoteSweatLarge");
        emoteSweatMid = gameObject.GetComponentNamed<ParticleSystem>("EmoteSweatMid");
    }

    #endregion

    #region Functions

    public void Play(Emotes emote, float delay = 0, bool delayIgnoreTimeScale = false)
    {
        if (emote == Emotes.Random)
        {
            // Random is resolved here, before any delay, so a delayed emote is fixed at call time.
            emote = randomPossibleEmotes.GetRandom();
        }
        if (delay == 0)
        {
            // An immediate play does not cancel a pending delayed emote.
            PlayEmote(emote);
            return;
        }
        // Kills any pending delayed call, so only the most recently scheduled delayed emote fires.
        if (delayedCallTween.IsActive())
            delayedCallTween.Kill(false);

        // When delayIgnoreTimeScale is true, the delay counts unscaled time, so it still elapses
        // while the game is paused or slowed.
        delayedCallTween = DOVirtual.DelayedCall(delay, () => { PlayEmote(emote); }, delayIgnoreTimeScale);
    }

    void PlayEmote(Emotes emote)
    {
        switch (emote)
        {
            case Emotes.Angry:
                Express(Circle.None, Drop.SweatMid, "");
                Shake();
                Squish(1.08f, .15f);
                break;
            case Emotes.Excited:
                Express(Circle.None, Drop.SparksLarge, Sfx.PlayerEmoteExcited.Str());
                break;
            case Emotes.Greet:
                Express(Circle.Tiny, Drop.Sparks, Sfx.PlayerEmoteGreet.Str(), true);
                Squish();
                break;
            case Emotes.Happy:
                Express(Circle.Wide, Drop.SparksLarge, Sfx.PlayerEmoteHappy.Str(), true);
                Spin(360);
                break;
            case Emotes.HappyPlus:
                Express(Circle.Wide, Drop.SparksLarge, Sfx.PlayerEmoteHappyPlus.Str(), true);
                // Two full turns over two seconds, the same turning speed as the single 360 degree
                // spin.
                Spin(720, 2);
                break;
            case Emotes.Hurt:
                Express(Circle.None, Drop.SweatLarge, Sfx.PlayerEmoteHurt.Str());
                Squish();
                break;
            case Emotes.Ok:
                Express(Circle.Tiny, Drop.Sparks, Sfx.PlayerEmoteOk.Str());
                Squish();
                break;
            case Emotes.Question:
                Express(Circle.Tiny, Drop.Sparks, Sfx.PlayerEmoteQuestion.Str());
                Squish();
                break;
            case Emotes.Shameful:
                Express(Circle.Red, Drop.Sweat, Sfx.PlayerEmoteShameful.Str());
                Squish();
                break;
            case Emotes.Surprised:
                Express(Circle.None, Drop.SweatLarge, Sfx.PlayerEmoteSurprised.Str());
                Squish(1.2f, .32f);
                break;
            case Emotes.Levelup:
                Express(Circle.Wide, Drop.SparksLarge, Sfx.PlayerEmoteLevelup.Str(), true);
                Spin(360);
                break;
            case Emotes.Tired:
                Express(Circle.None, Drop.Sweat, Sfx.PlayerEmoteTired.Str());
                Squish();
                break;
        }
    }

    void Express(Circle circle, Drop drop, string sfx, bool shineCrystal = false)
    {
        switch (circle)
        {
            case Circle.Tiny:
                emoteCircle.Play();
                break;
            case Circle.Wide:
                emoteCircleLarge.Play();
                break;
        }
        switch (drop)
        {
            case Drop.Sparks:
                emoteSparks.Play();
                break;
            case Drop.SparksLarge:
                emoteSparksLarge.Play();
                break;
            case Drop.Sweat:
                emoteSweat.Play();
                break;
            case Drop.SweatLarge:
                emoteSweatLarge.Play();
                break;
            case Drop.SweatMid:
                emoteSweatMid.Play();
                break;
        }
        if (sfx != "")
            Sounds.Play(sfx);

        if (shineCrystal)
            crystalShine.Play();
    }

    void Shake()
    {
        DOTween.Kill(EmoteShakeTween);
        tweenable.localPosition = Vector3.zero;

        // The position was zeroed above, so the shake is measured from the rest position and
        // earlier offsets do not build up.
        tweenable.DOShakePosition(.18f, Vector2.up*.05f, 10, 90, false).SetId(EmoteShakeTween);
    }

    void Spin(float angle, float duration = 1)
    {
        DOTween.Kill(EmoteSpinTween);
        tweenable.SetLocalEulerZ(0);

        // SetRelative adds the angle to the reset Z of 0. FastBeyond360 lets 720 make two full
        // turns instead of being reduced to 0.
        tweenable.DOLocalRotate(new Vector3(0, 0, angle), duration, DG.Tweening.RotateMode.FastBeyond360)
                 .SetRelative()
                 .SetEase(FxData.Player.SpinTween)
                 .SetId(EmoteSpinTween);
    }

    void Squish(float ratio = 1.12f, float duration = .25f)
    {
        DOTween.Kill(EmoteSquishTween);
        tweenable.localScale = Vector3.one;

        // With Yoyo and two loops, each axis goes out and back. With the defaults, X peaks at 1.12
        // at 0.25 s and returns at 0.5 s.
        tweenable.DOScaleX(ratio, duration)
                 .SetEase(FxData.Player.SquishTween)
                 .SetLoops(2, LoopType.Yoyo)
                 .SetId(EmoteSquishTween);
        // Y starts 0.12 s after X, so it peaks at 0.37 s and settles at 0.62 s. Both tweens share
        // one id, so a single Kill stops both.
        tweenable.DOScaleY(ratio, duration)
                 .SetEase(FxData.Player.SquishTween)
                 .SetLoops(2, LoopType.Yoyo)
                 .SetId(EmoteSquishTween)
                 .SetDelay(.12f);
    }

    #endregion
}
