/*
 * Plays the feedback for a Destroyable taking a hit. GetDamaged picks a tag-based effect set from
 * FxData and scales it by a durability coefficient. It then adds optional debris, health tinting,
 * player hurt cues, the object's extra sound and particle, and a critical or supershot impact
 * sound. It ends by calling FlashShip, which flashes each sprite differently for the player,
 * ordinary enemies and boss parts.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;

public partial class Fx
{
    const float enemyFlashDuration = 0.11f;

    public static void GetDamaged(Destroyable destroyable, string damagerTag, bool critic, float recoveryDuration, ISizable sizable, Vector2 contact = default, bool showMiniParticle = true)
    {
        bool isPlayer = destroyable.transform.CompareTag("Player");
        bool isCrystal = !isPlayer && destroyable.GetComponent<CrystalDestroyable>();
        bool isSupershot = !isPlayer && damagerTag == "PlayerEmissionSuper";
        int size = sizable != null ? sizable.Size : 1;

        // The coefficient is 1 for the player. For crystals it shrinks with size: size 3 gives
        // 2.25 - 1 = 1.25. For other targets it grows as health drops, from 1.0 at HpRatio 1 to
        // 1.4 at HpRatio 0.
        float durabilityFxCoef = isPlayer ? 1 : isCrystal ? 2.25f - size / 3f : 1.4f - destroyable.HpRatio * 0.4f;
        FxDataStru fxDatas = FxData.Damaged(destroyable.transform.tag);
        fxDatas.PlayAllFx(destroyable.transform, "", durabilityFxCoef, size, contact, !destroyable.MuteDefaultDamaged, !destroyable.HideDefaultDamaged);

        // Debris needs a roll above 0.8 and the caller's permission. Passing size - 2 means sizes
        // up to 3 become 1 once MiniParticleDebris clamps them.
        if(Maths.Rand > 0.8f & showMiniParticle)
        {
            MiniParticleDebris(destroyable.transform, 1, size - 2);
        }

        if(fxDatas.ColorWithDurability)
        {
            Color color = FxData.HealthColor(destroyable.HpRatio);
            foreach (SpriteRenderer sprite in destroyable.SpritesToColor)
            {
                sprite.color = color;
            }
        }

        if(isPlayer)
        {
            Player.Emote.Play(Emotes.Hurt);
            PostProcessManager.ChromaticAbPulse(1, 0.1f, 0.4f, true);
        }

        if(destroyable.ExtraDamagedSfx != "")
        {
            Sounds.Play(destroyable.ExtraDamagedSfx);
        }
        if(destroyable.ExtraDamagedParticle != "")
        {
            ParticleMaster.Play(destroyable.ExtraDamagedParticle, contact);
        }

        if(critic)
        {
            ParticleMaster.Play(Particles.Critic, destroyable.transform.position);
            Sounds.Play3D(Sfx.ImpactCriticTing, destroyable.transform);
            Sounds.Play3D(Sfx.ImpactCritic, destroyable.transform);
        }
        else if(isSupershot)
        {
            if(PlayerHelper.PrimordialMode && !Player.Weapon.IsSupershot)
            {
                Sounds.Play3D(Sfx.ImpactPrimordial, destroyable.transform);
            }
            else
            {
                Sounds.Play3D(Sfx.ImpactSupershot, destroyable.transform);
            }
        }

        FlashShip(destroyable, recoveryDuration, isPlayer); 
    }

    public static void FlashShip(Destroyable destroyable, float recoveryDuration, bool isPlayer)
    {

        foreach (var sprite in destroyable.SpritesToFlash)
        {
            if(isPlayer)
            {
                // Killing existing tweens first keeps an earlier blink from fighting this one. The
                // white-to-grey yoyo runs 10 legs of recoveryDuration / 10, so the blink covers
                // the whole recovery; for example, 1 s gives ten 0.1 s legs.
                sprite.DOKill();
                sprite.color = Color.white;
                sprite.DOColor(Color.grey, recoveryDuration / 10).SetLoops(10, LoopType.Yoyo);
            }
            else if(!destroyable.transform.CompareTag("Boss") && !destroyable.transform.CompareTag("CrystalEmptyBoss"))
            {
                sprite.material.DOQuickFlash(1.5f, enemyFlashDuration, 0, true);
            }
            else
            {
                // Boss and CrystalEmptyBoss sprites flash only under a BossPart whose CurrState is
                // above 0; a sprite with no BossPart parent never flashes.
                BossPart part = sprite.GetComponentInParent<BossPart>();
                if(part && part.CurrState > 0)
                {
                    sprite.material.DOQuickFlash(1.5f, enemyFlashDuration, 0, true);
                }
            }         
        }
    }
}
