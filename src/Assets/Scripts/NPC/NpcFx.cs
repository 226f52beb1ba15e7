/*
 * Plays NPC reactions as 3D sounds, particles and DOTween scale, rotate and shake tweens, looked
 * up by NpcIds. Greet, Happy and the tiny-racer sequences all end up in Squish, Spin or HappyFx,
 * which read each id's wobble duration and ratio from FxData.NpcFx. The race sequences share the
 * string id in TweenTinyNpc, so TinyNpcRestore can kill whichever one is running. Each Spin uses
 * its own per-id tween id, so a new spin replaces the old one. Wobble kills every tween on its
 * transform, so calling it cancels any squish or spin still running there.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class NpcFx : MiniBehaviour
{
    /// <summary>
    /// Shared DOTween id for the race start, lost and won sequences, so one Kill call in
    /// TinyNpcRestore stops whichever is active.
    /// </summary>
    const string TweenTinyNpc = "TweenTinyNpcRacer";
    /// <summary>
    /// Ids in this list shake and then squish in Happy instead of spinning.
    /// </summary>
    static readonly List<NpcIds> NpcNoSpin = new List<NpcIds>
    {
        NpcIds.Blacksmith, NpcIds.MercantBush, NpcIds.MercantFrogger, NpcIds.MercantHub, NpcIds.MercantJar
    };
    /// <summary>
    /// Gives the same reaction as Happy, and the returned sequence is dropped.
    /// </summary>
    public static void Decrypt(Transform transform, NpcIds id)
    {
        Happy(transform, id);
    }

    /// <summary>
    /// ratioCoef multiplies the per-id wobble ratio, so a ratio of 1.1 with the default 1.12
    /// squishes to about 1.232.
    /// </summary>
    public static Tweener Greet(Transform transform, NpcIds id, float ratioCoef = 1.12f
        , float particleScale = 1f)
    {
        // The sound key is built from the enum name, so NpcIds.Tiny gives "NpcTinyGreet".
        Sounds.Play3D("Npc" + id + "Greet", transform);

        ParticleMaster.Play(IsPurple(id) ? Particles.TemporalShiftPurple : Particles.TemporalShift, transform.position)
            .SetScale(particleScale);

        return Squish(transform, id, ratioCoef);
    }

    public static Sequence Happy(Transform transform, NpcIds id, float volumePercent = 1f)
    {
        // For these ids the sound and particles wait until the 0.75 s shake ends. Other ids play
        // them at once and spin.
        if (NpcNoSpin.Contains(id))
        {
            return transform.DOShakePositionIn(0.75f, 0.2f).OnComplete(() =>
                {
                    Squish(transform, id, 1.22f);
                    HappyFx(transform, id, volumePercent);
                });
        }

        HappyFx(transform, id, volumePercent);
        // Wraps the spin in a sequence so both branches return a Sequence.
        return DOTween.Sequence().Append(Spin(transform, id));
    }

    public static void HappyFx(Transform transform, NpcIds id, float volumePercent = 1f)
    {
        Sounds.Play3D("Npc" + id + "Happy", transform, volumePercent: volumePercent);
        ParticleMaster.Play(Particles.NpcGreet, transform.position);
        ParticleMaster.Play(Particles.NpcHappy, transform.position);
    }

    static bool IsPurple(NpcIds id)
    {
        return id == NpcIds.UnchosenPurple || id == NpcIds.UnchosenPurpleSnow;
    }

    public static Tweener LookAt(Transform npc, Transform target, float duration, Ease ease = Ease.InOutSine)
    {
        // Only Z is set, so the NPC turns in the 2D plane toward the offset from npc to target.
        var rotateTo = new Vector3(0, 0, Maths.VectorToAngle(target.position - npc.position));
        // SetUpdate(true) runs the tween on unscaled time, so it still plays while Time.timeScale
        // is zero.
        return npc.DORotate(rotateTo, duration).SetEase(ease).SetUpdate(true);
    }

    public static void PrisonCrystalDestroyed(Transform t)
    {
        ParticleMaster.Play(Particles.ExplosionCrystalNpc, t.position);
        Sounds.Play(Sfx.NpcFreeJingle);
        Sounds.Play(Sfx.ExplosionCrystalEmpty);
        // Layers the same explosion sound at lower pitches for a deeper blast.
        Sounds.Play(Sfx.ExplosionCrystalEmpty, pitch: 0.7f);
        Sounds.Play(Sfx.ExplosionCrystalEmpty, pitch: 0.5f);
        Sounds.Play(Sfx.PlayerBomb, volumePercent: 0.5f);
        Fx.ScreenWhitePulse(0.7f, 1);
        CameraFx.ShakePos(1.2f, 0.2f).SetUpdate(true);
    }

    public static Tweener Sad(Transform transform, NpcIds id)
    {
        Sounds.Play3D("Npc" + id + "Sad", transform);
        ParticleMaster.Play(Particles.NpcSad, transform.position);
        return transform.DOShakePosition(0.6f, 0.16f, 30, fadeOut: true);
    }

    public static void Scan(Transform transform, NpcIds id)
    {
        Happy(transform, id);
    }

    static Tweener Spin(Transform transform, NpcIds id)
    {
        var tweenId = id + "Spin";
        // Killing the earlier spin first stops two relative 360° turns from stacking and ending at
        // an odd angle.
        DOTween.Kill(tweenId);
        return transform.DOLocalRotate(new Vector3(0, 0, 360), 0.85f, DG.Tweening.RotateMode.FastBeyond360).SetRelative()
            .SetEase(FxData.Curve.Smooth).SetUpdate(true).SetId(tweenId);
    }

    public static Tweener Squish(Transform transform, float duration, float ratio, float delay = 0f)
    {
        // The X tween goes out to the ratio and back, because two yoyo loops return to the start.
        // Y starts 15% of the duration later to give a lag, and only the Y tween is returned.
        transform.DOScaleX(ratio, duration).SetDelay(delay).SetEase(Ease.OutCubic).SetLoops(2
                , LoopType.Yoyo).SetUpdate(true);
        return transform.DOScaleY(ratio, duration).SetDelay(delay + duration * 0.15f).SetEase(Ease.OutCubic)
            .SetLoops(2, LoopType.Yoyo).SetUpdate(true);
    }

    public static Tweener Squish(Transform transform, NpcIds id, float ratioCoef = 1f)
    {
        // Uses 40% of the wobble duration, so a 1 s wobble gives 0.4 s out and 0.4 s back.
        return Squish(transform, FxData.NpcFx[id].WobbleDuration * 0.4f
            , FxData.NpcFx[id].WobbleRatio * ratioCoef);
    }

    public static Sequence TinyNpcRaceStart(NpcTiny npc, Transform startPoint)
    {
        Music.Play(Clips.Race, false);
        Player.Emote.Play(Emotes.Happy, 0);

        // Moves the player to startPoint over 1.5 s, then greets four times at 1 s intervals. The
        // last greet adds the happy sound.
        return DOTween.Sequence().SetId(TweenTinyNpc)
                .Append(Player.View.MoveTo(startPoint.position, startPoint.eulerAngles, 1.5f))
            .AppendCallback(() =>
            {
                Greet(npc.transform, NpcIds.Tiny, 1.12f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Greet(npc.transform, NpcIds.Tiny, 1.12f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Greet(npc.transform, NpcIds.Tiny, 1.12f);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Sounds.Play3D(Sfx.NpcTinyHappy, npc.transform);
                Greet(npc.transform, NpcIds.Tiny, 1.12f);
            });
    }

    public static Sequence TinyNpcRaceLost(NpcTiny npc, Collider2D finishLine)
    {
        // The player moves to the finish line and the NPC plays sad and a 2 s punch rotation. Then
        // the failure sound plays, and after 0.25 s the NPC dissolves out while the previous music
        // resumes.
        return DOTween.Sequence().SetId(TweenTinyNpc)
                .Append(Player.View.MoveTo(finishLine.transform.position, finishLine.transform.eulerAngles, 1.5f))
                .AppendCallback(() =>
                {
                    Sounds.Play3D(Sfx.NpcTinySad, npc.transform);
                    ParticleMaster.Play(Particles.NpcSad, npc.transform.position);
                })
                .Append(npc.transform.DOBlendablePunchRotation(new Vector3(0, 0, 45), 2f, 3, 1f))
                .AppendCallback(() =>
                {
                    Sounds.Play3D(Sfx.Failure, npc.transform);
                })
                .AppendInterval(0.25f)
                .AppendCallback(() =>
                {
                    Fx.ShipDissolveOut(npc, 1);
                    Music.Play(Music.Previous, false);
                    Sounds.Play3D(Sfx.EnemyAppear, npc.transform);
                })
                .AppendInterval(1f);
    }

    public static void TinyNpcRestore(NpcTiny npc)
    {
        // Passing false stops the killed sequence without jumping to its end, so its remaining
        // callbacks never fire.
        DOTween.Kill(TweenTinyNpc, false);
        npc.Particle.Play();
        // Resets the scale, since a killed squish may have left it mid-stretch.
        npc.transform.SetScale(1f);
        Fx.ShipDissolveIn(npc, 1);
        // Wobble runs on npc.Tweenable, not on npc.transform.
        Wobble(npc.Tweenable, NpcIds.Tiny);
    }

    public static void TinyNpcDisappear(ShipBehaviour ship, ParticleSystem ps)
    {
        Sounds.Play3D(Sfx.Teleportation, ship.transform);
        Sounds.Play(Sfx.NpcFreeJingle);

        ps.Play();
        Fx.ShipDissolveOut(ship, 2f);
    }

    public static Sequence TinyNpcRaceWon(NpcTiny npc)
    {
        // Runs on unscaled time and lasts about 7.3 s (1 + 0.5 + 1 + 1.5 + 1.5 + 1.8).
        return DOTween.Sequence().SetUpdate(true).SetId(TweenTinyNpc)
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Happy(npc.transform, NpcIds.Tiny);
            })
            .AppendInterval(0.5f)
            .AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.HappyPlus, 0, true);
            })
            .AppendInterval(1f)
            .AppendCallback(() =>
            {
                Happy(npc.transform, NpcIds.Tiny);
            })
            .AppendCallback(npc.Particle.Stop)
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                TinyNpcDisappear(npc, npc.ParticleDisappear);
                Music.Play(Music.Previous, false);
            })
            .AppendInterval(1.5f)
            .AppendCallback(() =>
            {
                Player.Emote.Play(Emotes.Ok, 0, false);
            })
            .AppendInterval(1.8f);
    }

    public static void Wobble(Transform transform, NpcIds id)
    {
        // Kills every tween on this transform, including squishes and spins, before the endless
        // loop starts.
        transform.DOKill();

        // Resets to one so the loop swings between 1 and the ratio rather than from a leftover
        // scale.
        transform.localScale = Vector3.one;

        var duration = FxData.NpcFx[id].WobbleDuration;
        var ratio = FxData.NpcFx[id].WobbleRatio;

        // -1 loops forever. Y lags by a fixed 0.15 s, and these tweens use scaled time, so they
        // pause when timeScale is zero.
        transform.DOScaleX(ratio, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        transform.DOScaleY(ratio, duration).SetDelay(0.15f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }
}
