/*
 * Static effect routines for enemy moments such as appearing, sneaking in or out, being stunned, a
 * boss entering, or a boss losing a part or dying. Each combines dissolves, particles, sounds,
 * camera shakes and DOTween tweens, with scales that mostly grow with the enemy's Size. The boss
 * routines build DOTween sequences, and BossAppear and BossGetDestroyed return a sequence callers
 * can wait on while the camera travels to the boss.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

public class EnemyFx : ScriptableObject
{
  /// <summary>
  /// The particle waits a third of the fade delay. Sound values follow Size: Size 1 gives 0.6 and
  /// 1.4, Size 3 gives 0.8 and 0.9.
  /// </summary>
  public static void Appear(Enemy enemy, float delay, float delaySfx)
  {
    Fx.ShipDissolveIn(enemy, EnemyData.EnemyFadeIn, delay);
    ParticleMaster.Play(LocationManager.InDungeon ? Particles.EnemyAppearCaveBase : Particles.EnemyAppearBase, enemy.transform.position, delay / 3f);
    Sounds.Play3D(Sfx.EnemyAppear, enemy.transform, 0.5f + enemy.Size / 10f, 1.65f - enemy.Size / 4f, delaySfx);
  }

  /// <summary>
  /// DOKill stops any running eye tween before the eye is reset to 0.7 scale and grown to full. The
  /// sound and particle key is the type name plus "Appear", so each type picks its own cues; Junker
  /// skips the squish.
  /// </summary>
  public static void BusherAppear(Enemy enemy, SpriteRenderer[] eyes, AIBusher.Type type)
  {
    foreach (var eye in eyes)
    {
      Fx.Dissolve(eye, 1f, EnemyData.AIBusherAppear * 0.9f);
      eye.transform.DOKill();
      eye.transform.SetScale(0.7f);
      eye.transform.DOScale(1, EnemyData.AIBusherAppear * 1.2f).SetEase(FxData.Curve.Smooth);
    }

    if (type != AIBusher.Type.Junker)
    {
      NpcFx.Squish(enemy.Tweenable, 0.58f, 1.12f, 0);
    }

    string s = type.ToString() + "Appear";
    Sounds.Play3D(s, enemy.transform);
    ParticleMaster.Play(s, enemy.transform.position).SetScale(enemy.Size * 0.8f);
  }

  /// <summary>
  /// Only the shake needs Tweenable; without it a log line is written and the particles and sounds
  /// still play.
  /// </summary>
  public static void GetStun(Enemy enemy, float duration)
  {
    if (enemy.Tweenable != null)
    {
      enemy.Tweenable.DOShakeRotation(duration, 15, 20, 90);
    }
    else
    {
      SGDebug.Log("ALERT! " + enemy.name + " doesn't have a tweenable");
    }
    
    enemy.ParticleStun.Play();
    ParticleMaster.Play(Particles.Stun, enemy.transform.position).SetScale(enemy.Size * 1.35f);
    Sounds.Play3D(Sfx.ImpactCriticTing, enemy.transform, 1f);
    Sounds.Play3D(Sfx.Stun, enemy.transform, 1f);
    Sounds.Play3D(Sfx.StunB, enemy.transform, 1f);
  }
  /// <summary>
  /// The ground particle plays at once. After AISneakAppearDelay the ship dissolves in over 0.9
  /// times AISneakAppear and grows from half to full size over 1.2 times it. Only non-spitters
  /// throw rock debris.
  /// </summary>
  public static void SneakIn(AISneak sneak)
  {
    DOTween.Sequence()
      .AppendCallback(() =>
      {
        ParticleMaster.Play(sneak.IsSpitter ? Particles.SpitterAppear : Particles.SneakInBase, sneak.transform.position).SetScale(sneak.Enemy.Size * 0.8f);
      })
      .AppendInterval(EnemyData.AISneakAppearDelay)
      .AppendCallback(() =>
      {
        Fx.ShipDissolveIn(sneak.Enemy, EnemyData.AISneakAppear * 0.9f, 0); // enemy appears as soon as animation begin (delay is in the animation sound)
        sneak.transform.DOKill();
        sneak.transform.SetScale(0.5f);
        sneak.transform.DOScale(1, EnemyData.AISneakAppear * 1.2f).SetEase(FxData.Curve.Smooth);

        if (sneak.Enemy.Size == 1 || sneak.Enemy.Size == 2)
        {
          Sounds.Play3D(sneak.IsSpitter ? Sfx.EnemySpitterAppearS1S2 : Sfx.EnemySneakAppearS1S2, sneak.transform);
        }
        else
        {
          Sounds.Play3D(sneak.IsSpitter ? Sfx.EnemySpitterAppearS3 : Sfx.EnemySneakAppearS1S2, sneak.transform);
        }


        ParticleMaster.Play(sneak.IsSpitter ? Particles.SpitterAppearBase : Particles.SneakAppearBase, sneak.transform.position).SetScale(sneak.Enemy.Size * 0.8f);
        if (!sneak.IsSpitter)
        {
          Fx.MiniParticleDebris(sneak.transform, 7, 1, 0.3f, 1.3f);
          Sounds.Play3D(Sfx.ImpactRock, sneak.transform, 0.7f);
        }
      });
  }

  /// <summary>
  /// The shrink takes AISneakDisappear and the dissolve 1.2 times that, so the ship stops shrinking
  /// before it has fully faded.
  /// </summary>
  public static void SneakOut(AISneak sneak)
  {
    if (sneak.IsSpitter)
    {
      ParticleMaster.Play(Particles.SpitterAppear, sneak.transform.position).SetScale(sneak.Enemy.Size * 0.8f);
    }

    Fx.ShipDissolveOut(sneak.Enemy, EnemyData.AISneakDisappear * 1.2f);

    sneak.transform.DOKill();
    sneak.transform.DOScale(0.5f, EnemyData.AISneakDisappear).SetEase(Ease.InBack);
  }

  /// <summary>
  /// A per-boss WorldState flag selects a 2.5 s or 8 s intro. The effect sequence runs on unscaled
  /// time via SetUpdate(true), starts 1 s in, and fires its second callback time / 1.5 later, about
  /// 5.3 s on a first sighting. The returned sequence is the camera traveling, not this one.
  /// </summary>
  public static Sequence BossAppear(Boss boss)
  {
    bool bossAlreadySeen = WorldState.Get(boss.name + "BossSeen");

    var seq = CameraManager.Instance.Traveling(boss.transform.position, bossAlreadySeen ? FxData.Traveling.BossAppearFast : FxData.Traveling.BossAppear);

    var time = bossAlreadySeen ? 2.5f : 8f;

    DOTween.Sequence().SetUpdate(true)
      .AppendInterval(1)
      .AppendCallback(() =>
      {
        Sounds.Play3D(Sfx.LoadUp, boss.transform, 1, 1.4f);
        Sounds.Play3D(Sfx.ImpactDeepImpulse, boss.transform, 1);
        if (boss.particlesAppear != null)
        {
          boss.particlesAppear.Play();
        }
        if (boss.soundAppear != "")
        {
          Sounds.Play(boss.soundAppear);
        }
        foreach (var externalPart in boss.ExternalParts)
        {
          externalPart.SetActive(true);
        }
        PostProcessManager.BloomPulse(40, time, 1.2f);
        boss.gameObject.SetActive(true);
        Fx.ShipDissolveIn(boss, time * 1, 0);
        CameraFx.ShakePos(time, 0.2f, 50);
      })
      .AppendInterval(time / 1.5f)
      .AppendCallback(() =>
      {
        if (boss.soundAppeared != "")
        {
          Sounds.Play(boss.soundAppeared);
        }
        if (boss.particlesAppeared != "")
        {
          ParticleMaster.Play(boss.particlesAppeared, boss.transform.position);
        }
        if (boss.screenShakeForce > 0)
        {
          CameraFx.ShakePos(2, boss.screenShakeForce, 50);
        }
      });
    return seq;
  }

  /// <summary>
  /// Each sprite flashes white, then yoyos toward grey for 10 loops of BossPhaseRecovery / 10,
  /// lasting BossPhaseRecovery in total and ending white because the loop count is even.
  /// </summary>
  public static void BossGetPartDestroyed(Boss boss)
  {
    CameraFx.ShakePos(1, 1, 30);
    foreach (var item in boss.Destroyable.SpritesToColor)
    {
      item.DOKill();
      item.color = Color.white;
      item.DOColor(Color.grey, EnemyData.BossPhaseRecovery /10)
      .SetLoops(10, LoopType.Yoyo);
    }
  }

  /// <summary>
  /// The particles, the squish (Y lagging X by 0.12 s) and the music switch run as the camera
  /// traveling's callback.
  /// </summary>
  public static void FinalBossSmallRevealed(Boss boss)
  {
    Player.Emote.Play(Emotes.Surprised, 0, false);
    Player.View.LookAt(boss.transform, 1f, Ease.InOutSine);
    var sequ = CameraManager.Instance.Traveling(boss.transform.position, FxData.Traveling.BossAppearFast,
      () =>
      {
        boss.gameObject.GetComponentNamed<ParticleSystem>("ParticlesReveal").Play();
        boss.Tweenable.localScale = Vector3.one;
        boss.Tweenable.DOScaleX(1.12f, 0.25f).SetEase(FxData.Player.SquishTween).SetLoops(2, LoopType.Yoyo);
        boss.Tweenable.DOScaleY(1.12f, 0.25f).SetEase(FxData.Player.SquishTween).SetLoops(2, LoopType.Yoyo).SetDelay(0.12f);
        Sounds.Play(Sfx.BossFinalAppear, 0.8f, 2);
        Music.Play(Clips.BossFinalB);
        Music.Fade(1, 1);
        CameraFx.ShakePos(4, 0.1f, 50);
      }
      );
  }

  /// <summary>
  /// Builds a chain of explosions that quicken and grow, then a charged final blast. The camera
  /// stays on the boss for the whole sequence plus 1.2 s, and camTravelEnded is passed to that
  /// traveling.
  /// </summary>
  public static Sequence BossGetDestroyed(Boss boss, bool isFinalBoss = false, bool fakeDeath = false, TweenCallback camTravelEnded = null)
  {
    Sounds.Play(Sfx.PowerDown);
    if (boss.extraSoundDestroyed != "")
    {
      Sounds.Play(boss.extraSoundDestroyed);
    }
    var seq = DOTween.Sequence();
    bool isSnaker = boss.name.Contains("Snaker");
    bool isTrueLast = boss.name.Contains("TrueLast");

    // Bonus explosions: 30 for the final boss's real death, 14 for its fake death, 20 for
    // TrueLast, otherwise none.
    int minExplozions = 4 + boss.NbTotalExplosion.Clamp(boss.Parts.Length - 1) + (isFinalBoss && !fakeDeath ? 30 : isFinalBoss ? 14 : isTrueLast ? 20 : 0);
    // Parts are used in blocks of division: 8 explosions over 5 parts gives division 2, so i =
    // 0..7 yields ranks 0,0,1,1,2,2,3,3. A real final-boss death always uses the last part.
    float division = (float)minExplozions / (boss.Parts.Length - 1);
    for (int i = 0; i < minExplozions; i++)
    {
      // progress and part are declared inside the loop, so each callback keeps its own values. The
      // gap before each blast shrinks as progress grows.
      var progress = (float)i / minExplozions;
      var rank = Mathf.Min((int)(i / division), boss.Parts.Length - 1);
      var part = isFinalBoss && !fakeDeath ? boss.Parts[boss.Parts.Length - 1] : boss.Parts[rank];
      seq.AppendInterval(0.4f + Maths.Rand * 0.8f - progress);

      seq.AppendCallback(() =>
    {
      if (!isSnaker)
      {
        foreach (var e in boss.ExternalParts)
        {
          e.transform.DOShakeRotation(0.1f + 0.5f * progress, new Vector3(0f, 0f, (1 + progress * 2.5f) * Maths.RandSign));
        }

        boss.PartTransform.DOShakeRotation(0.1f + 0.5f * progress, new Vector3(0f, 0f, (1 + progress * 8f) * Maths.RandSign));
      }

      // The intensity key is (int)(progress*3) clamped to 1..3: 1 for the first third, then 2,
      // then 3.
      FxData.Destroyed("Enemy").PlayAllFx(part.transform, Mathf.Clamp((int)(progress * 3f), 1, 3).Str(),
        null, (int)(5f * progress * 3), boss.transform.position + (Vector3)(Maths.RandVector2 * 2), true);

      Fx.ScreenWhitePulse(0.1f + 0.32f * progress, 0.15f, Ease.InSine, Ease.OutSine);
      CameraFx.ShakePos(0.05f + 0.15f * progress, 0.05f + 0.1f * progress, 10);
    });
    }

    seq.AppendCallback(() =>
    {
      Sounds.Play(Sfx.ExplosionBossLoad);
      PostProcessManager.BloomPulse(2.8f, 3.6f, 0.9f);
    });
    seq.Append(boss.PartTransform.DOShakePositionIn(1.8f, 0.1f));
    seq.AppendCallback(() =>
    {
      Fx.ScreenWhitePulse(0.95f, 0.3f, Ease.InSine, Ease.OutSine);
      CameraFx.ShakeAngle(0.5f, 10);
      if (!isTrueLast)
      {
        CameraFx.ShakePos(2f, 0.1f, 10);
        Sounds.Play(Sfx.ExplosionBoss);
        Sounds.Play(Sfx.ExplosionBossCrystal);
        for (int k = 0; k < boss.DebrisAmount; k++)
        {
            Fx.MiniParticlesPools[boss.BossTag].Draw().Pop(boss.transform.position, 2f, 2f, UnityEngine.Random.Range(1, 4));
        }
        ParticleMaster.Play(Particles.ExplosionBoss, boss.transform.position);
      }
      else
      {
        CameraFx.ShakePos(5f, 0.35f, 10);
        ParticleMaster.Play(Particles.BossTrueLastCleanse, boss.transform.position);
        Sounds.Play(Sfx.NpcTreeWakeUp, 2);
        Sounds.Play(Sfx.TrueLastBossDestroyed);
      }
      if (isFinalBoss)
      {
        ParticleMaster.Play(fakeDeath ? Particles.FakeBossFinalDeath : Particles.BossFinalDeath, boss.transform.position);
      }

    });
    CameraManager.Instance.Traveling(boss.transform.position, new TravelingDataStru(0f, 2f, seq.Duration(true) + 1.2f, 0f), null, -1, false, camTravelEnded);
    return seq.Play();
  }
}
