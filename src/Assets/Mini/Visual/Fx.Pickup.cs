/*
 * Drives pickup visuals: an endless hover loop while a pickup waits in the world, and the
 * collection sequence played when it is taken. Pickup picks timing and size per rarity.
 * PickupParam builds an unscaled-time sequence that lifts and enlarges the item. Non-major pickups
 * and skills then fly into the player through PickupToTarget, while major pickups first get a
 * shake-and-bloom reveal. The caller receives the sequence to hold or chain.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System.Linq;
using UnityEngine;
using UnityEngine.Tilemaps;

public partial class Fx
{    
    /// <summary>
    /// Finds the child objects by name and adds a shine mask that copies the sprite's image. It
    /// then starts infinite yoyo tweens: the sprite bobs 0.25 up, the price tag bobs 0.2 starting
    /// 0.45 s later, and the shadow drifts and shrinks to 91%.
    /// </summary>
    public static void PickupLoopAnim(Pickup pickup)
    {
        Transform priceView = pickup.gameObject.GetComponentNamed<Transform>("PriceView", true);
        SpriteRenderer sprite = pickup.gameObject.GetComponentNamed<SpriteRenderer>("Sprite", true);
        SpriteRenderer shadow = pickup.gameObject.GetComponentNamed<SpriteRenderer>("Shadow", true);

        pickup.ShineEffect = Object.Instantiate(shineEffectMaskPickup);
        pickup.ShineEffect.transform.SetParent(sprite.transform);
        pickup.ShineEffect.transform.localPosition = Vector3.zero;
        pickup.ShineEffect.sprite = sprite.sprite;

        float duration = 1.8f;
        if(sprite.transform == null)
        {
            Debug.LogError("It's PickupLoopAnim sprite  !!");
        }
        sprite.transform.DOLocalMoveY(0.25f, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();

        // Only some pickups have a PriceView. Unity's bool conversion skips the tween when it is
        // missing.
        if(priceView)
        {
            priceView.DOLocalMoveY(0.2f, duration).SetDelay(0.45f).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
        }
        shadow.transform.DOLocalMove(new Vector3(0.07f, -0.07f), duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo).SetRelative();
        shadow.transform.DOScale(shadow.transform.localScale * 0.91f, duration).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
        shadow.material = FillMaterial;
        shadow.color = FxData.GetShadowColor(pickup.gameObject);
    }

    /// <summary>
    /// The arguments are upTime, waitTime, toTargetTime and coefSize. For example, a Map pickup
    /// rises 2 units over 1.5 s, then scales to 2 over another 1.5 s, then holds for 3.5 s. Skill
    /// majors hold for only 0.1 s. Unlisted rarities return null.
    /// </summary>
    public static Sequence Pickup(Pickup pickup)
    {
        switch (pickup.Rarity)
        {
            case Rarity.Key:
                return PickupParam(pickup, 1, 0.7f, 0.65f, 1.2f);
            case Rarity.Scarab:
                return PickupParam(pickup, 1, 1.8f, 0.75f, 1.75f);
            case Rarity.Crystal:
                return PickupParam(pickup, 1, 2, 0.75f, 1.4f);
            case Rarity.Item:
                return PickupParam(pickup, 1.5f, 2, 0.75f, 1.75f);
            case Rarity.Map:
                return PickupParam(pickup, 1.5f, 3.5f, 0.75f, 2);
            case Rarity.Major:
                return PickupParam(pickup, 1.5f, pickup.Type == PickupType.Skill ? 0.1f : 2, 1.5f, 2);
        }
        return null;
    }

    public static void PickupBuy()
    {
        Sounds.Play(Sfx.PickupBuy);
    }

    /// <summary>
    /// Appends the fly-in: the pickup moves to the player and shrinks to 0.01 together over 0.35 s.
    /// Non-HP pickups then get a particle burst whose name is built from the rarity.
    /// Player.Position is read when the tween is built, not when it plays.
    /// </summary>
    static void PickupToTarget(Sequence seq, Pickup pickup)
    {
        CameraManager.Instance.ZoomControl = 0;
        float insideTime = 0.35f;
        seq.Append(pickup.transform.DOMove(Player.Position, insideTime).SetEase(Ease.OutExpo));
        seq.Join(pickup.transform.DOScale(0.01f, insideTime).SetEase(Ease.InQuint));
        if(pickup.Type != PickupType.Hp)
        {
            seq.AppendCallback(delegate
            {
                ParticleMaster.Play("Pickup" + pickup.Rarity + "Explosion", pickup.transform.position);
            });
        }
        seq.AppendCallback(delegate
        {
            // Item rarity and above get the Powerup emote, which depends on the declaration order
            // of Rarity.
            Player.Emote.Play(pickup.Rarity >= Rarity.Item ? Emotes.Powerup : Emotes.Happy, 0.7f);
            UIAnimation.HudPopTarget(pickup.Type);
            Sounds.Play(Sfx.ItemToHud);
        });
    }

    /// <summary>
    /// The sounds and camera zoom are applied at call time. Everything else is appended to an
    /// unscaled-time sequence.
    /// </summary>
    public static Sequence PickupParam(Pickup pickup, float upTime, float waitTime, float toTargetTime, float coefSize)
    {
        bool isMajor = pickup.Rarity == Rarity.Major;
        bool isCrystalBoss = pickup.Type == PickupType.CrystalBoss;
        Sounds.Play3D(Sfx.PickupInteraction, pickup.transform);
        Sounds.Play3D(Sfx.PickupCollect, pickup.transform);
        CameraManager.Instance.ZoomControl = isMajor ? FxData.Camera.PickupZoomEpic : FxData.Camera.PickupZoom;
        CameraManager.ForwardTiltToggled = false;
        Sequence seq = DOTween.Sequence().SetUpdate(true)
        .AppendCallback(delegate
        {
            pickup.ParticlesPop.Play();
            if (!isMajor)
            {
                // The jingle name is built from the rarity. Majors skip it because they play their
                // own sounds at the top of the lift.
                Sounds.Play("PickupJingle" + pickup.Rarity, volumePercent: 0.25f);
            }
        })
        .Append(pickup.transform.DOMove(pickup.transform.position + Vector3.up * coefSize, upTime).SetEase(FxData.Curve.Smooth))
        .Append(pickup.transform.DOScale(coefSize, upTime).SetEase(FxData.Curve.Smooth));

        if (isMajor)
        {
            seq.AppendCallback(delegate
            {
                Sounds.Play(Sfx.LoadUp);
                Sounds.Play((isCrystalBoss ? Sfx.CrystalBossObtained : Sfx.MajorObtained));
            });
        }

        seq.AppendInterval(waitTime);
        seq.AppendCallback(pickup.ParticlesPop.Stop);
        if (!isMajor)
        {
            PickupToTarget(seq, pickup);
        }
        else
        {
            // Major reveal: epic particles, a shake that starts after 1 s, and bloom joined with a
            // 2.2 s delay. Skills then fly to the player. CrystalBoss fades the screen to white
            // over 4 s and shakes again. Other majors stay where they are.
            seq.AppendCallback(pickup.ParticlesEpic.Play);
            seq.Append(pickup.Sprite.transform.DOShakePositionIn(4, 0.035f, 100, 20).SetDelay(1));
            seq.Join(PostProcessManager.Bloom(isCrystalBoss ? 4 : 0.4f, 2.4f, 0.1f, true).SetDelay(2.2f).SetEase(Ease.InExpo));
            if (pickup.Type == PickupType.Skill)
            {
                PickupToTarget(seq, pickup);
                seq.AppendCallback(delegate
                {
                    CameraFx.ShakePos(1, 0.5f, 40, true);
                    BloomToBiomeSettings(1.2f);
                });
            }
            else if (pickup.Type == PickupType.CrystalBoss)
            {
                seq.Join(ScreenWhite(1, 4, Ease.InOutSine));
                seq.Append(pickup.Sprite.transform.DOShakePositionIn(3, 0.05f, 250, 8));
            }
        }

        return seq;
    }  
}
