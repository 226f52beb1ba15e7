/*
 * Manages a ship's visual extras. AddShipFx builds the shadow, outline, stun particle and water
 * reflection objects at setup, and ShipManageSurface switches water particles and the reflection
 * as the ship crosses water. The dissolve, fall and shadow-fade helpers animate sprite materials
 * and those shadows, returning tweens where callers may chain them. RestoreShipVisual kills tweens
 * and resets colour, sorting layer, transforms, fade and shadows, so a ship can be shown again
 * after falling or dissolving.
 */
using DarkTonic.MasterAudio;
using DG.Tweening;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Experimental.Rendering.Universal;
using UnityEngine.Rendering.Universal;
using UnityEngine.Tilemaps;

public partial class Fx
{
    public static void RestoreShipVisual(ShipBehaviour ship)
    {
        foreach (var sprite in ship.Destroyable.SpritesToFlash)
        {
            sprite.material.KillAndResetFlashIntensity();
        }

        // Tweens are killed before values are set; otherwise a running fall or blink would
        // overwrite the reset on its next update.
        ship.Sprite.DOKill();
        ship.transform.DOKill();
        ship.Sprite.transform.DOKill();

        ship.Sprite.color = Color.white;
        ship.Sprite.sortingLayerName = ship.IsPlayer ? SRSortingLayers.Ships : SRSortingLayers.Enemy;
        ship.Sprite.transform.localPosition = Vector3.zero;
        ship.Sprite.transform.SetScale(1);
        ship.transform.SetScale(1);

        if (ship.Effects)
        {
            ship.Effects.DOKill();
            ship.Effects.localScale = Vector3.one;
            ship.Effects.localPosition = Vector3.zero;
            ship.Effects.localEulerAngles = Vector3.zero;
        }

        if(ship.Reflection != null)
        {
            ship.Reflection.SetAlphaRatio(1);
        }

        foreach (var item in ship.Sprites)
        {
            item.material.SetFloat("_Fade", 1);
        }
        foreach (var item in ship.Shadows)
        {
            item.ResetView();
        }
    }

    public static void SetDissolve(ShipBehaviour ship, float value)
    {
        foreach (var item in ship.Sprites)
        {
            item.material.DOKill();
            item.material.SetFloat("_Fade", value);
        }
    }

    public static Tweener Dissolve(SpriteRenderer sprite, float value, float duration, float delay = 0)
    {
        // Dissolve handles two kinds of material, killing earlier material tweens first. With
        // _FadeAmount, that property is set to value and the fade tween targets 1 - value.
        // Otherwise _Fade is set to 1 - value and the tween targets value. For example,
        // ShipDissolveIn passes value 1, so a _Fade material starts at 0 and tweens toward 1.
        sprite.material.DOKill();
        if (sprite.material.HasProperty("_FadeAmount"))
        {
            sprite.material.SetFloat("_FadeAmount", value);
            return sprite.material.DOFade(1 - value, duration).SetEase(Ease.Linear).SetUpdate(true).SetDelay(delay);
        }
        else
        {
            sprite.material.SetFloat("_Fade", 1 - value);
            return sprite.material.DOFade(value, duration).SetEase(Ease.Linear).SetUpdate(true).SetDelay(delay);
        }
    }

    private static void ShipDissolve(ShipBehaviour ship, float value, float duration, float delay = 0)
    {
        foreach (var item in ship.Sprites)
        {
            Dissolve(item, value, duration, delay);
        }
    }

    private static void ShipShadowFade(ShipBehaviour ship, float value, float duration, float delay = 0)
    {
        if (ship.Reflection != null)
        {
            ship.Reflection.Fade(value, duration, delay);
        }
        foreach (var item in ship.Shadows)
        {
            item.Fade(value, duration).SetDelay(delay);
        }
    }

    public static void ShipDissolveIn(ShipBehaviour ship, float duration, float delay = 0)
    {
        // Shadows fade 30% slower than the dissolve; a 1 s dissolve gives 1.3 s shadows.
        // ShipDissolveOut instead fades them in half the time.
        ShipShadowFade(ship, 1, duration * 1.3f, delay);
        ShipDissolve(ship, 1, duration, delay);
    }

    public static void ShipDissolveOut(ShipBehaviour ship, float duration)
    {
        ShipShadowFade(ship, 0, duration * 0.5f);
        ShipDissolve(ship, 0, duration);
    }

    public static Tweener ShipFall(ShipBehaviour ship, bool inWater = false)
    {
        float duration = FxData.Map.FallDuration;

        ShipShadowFade(ship, 0, duration * 0.5f);

        // On land the ship spins 300 degrees in a random direction and shrinks to 0.01. In water
        // it dissolves, splashes and shrinks only to 0.5. Only the scale tween is returned.
        if (!inWater)
        {
            Sounds.Play3D(Sfx.Fall, ship.transform);
            ship.transform.DORotate(new Vector3(0, 0, 300 * Maths.RandSign), duration, DG.Tweening.RotateMode.Fast).SetRelative().SetUpdate(true);
        }
        else
        {
            ShipDissolve(ship, 0, duration);

            Sounds.Play3D(Sfx.WaterSplash, ship.transform);
            ParticleMaster.Play(Particles.WaterSplash, ship.transform.position);
        }
        return ship.transform.DOScale(inWater ? 0.5f : 0.01f, duration).SetUpdate(true);
    }

    public static void ShipManageSurface(ShipBehaviour ship)
    {
        // Ships that can't go over water keep their particles and reflection untouched.
        if (ship.SurfaceHandler.Water.CanOver)
        {

            // Looks up the particle for the current water type and stops any other emitting water
            // particle, so only one type plays at a time.
            ParticleSystem toPlay = ship.SurfaceHandler.ParticlesWater[ship.SurfaceHandler.WaterTypeOvered];

            foreach (ParticleSystem p in ship.SurfaceHandler.ParticlesWater.Values)
            {
                if(p != toPlay && p.isEmitting)
                    p.Stop();
            }

            if(ship.SurfaceHandler.Water.IsOvering)
            {
                if (!toPlay.isEmitting)
                {
                    toPlay.Play();
                }

                // The reflection is shown only while over water and is recoloured each time it
                // reappears.
                if (ship.Reflection != null && !ship.Reflection.gameObject.activeSelf)
                {
                    ship.Reflection.gameObject.SetActive(true);
                    ship.Reflection.UpdateColor();
                }
            }
            else
            {
                if (toPlay.isEmitting)
                {
                    toPlay.Stop();
                }
                if (ship.Reflection != null && ship.Reflection.gameObject.activeSelf)
                {
                    ship.Reflection.gameObject.SetActive(false);
                }
            }

       }
    }

    private static SpriteReflection AddReflection(SpriteRenderer sprite, SurfaceHandler surfaceHandler)
    {
        if (!sprite)
        {
            Debug.LogWarning("Ddoesn't have child sprite for a shadow");
            return null;
        }

        // The new object is parented next to the sprite, under the same parent, rather than under
        // the sprite itself.
        SpriteReflection reflection = new GameObject().AddComponent<SpriteReflection>();
        reflection.transform.SetParent(sprite.transform.parent);
        reflection.Set(sprite, surfaceHandler);

        return reflection;
    }

    public static SpriteShadow AddShadow(SpriteRenderer sprite, ShadowDataStru data, float scale = 1, Transform toTrack = null)
    {
        if (!sprite)
        {
            Debug.LogWarning("Doesn't have child sprite for a shadow");
            return null;
        }

        SpriteShadow shadow = new GameObject().AddComponent<SpriteShadow>();
        shadow.transform.SetParent(sprite.transform.parent, true);
        shadow.Set(sprite, data, scale, toTrack);
        return shadow;
    }

    public static void AddShipFx(ShipBehaviour ship, float scale = 1, bool isPlayer = false, bool withOutline = true, bool withReflection = true, bool stunnable = true)
    {
        // The main ship shadow comes first; for the player it tracks the sprite's grandparent.
        ship.Shadows = new List<SpriteShadow>
        {
            AddShadow(ship.Sprite, FxData.ShadowShip, scale, ship.IsPlayer ? ship.Sprite.transform.parent.parent : null)
        };

        if (stunnable)
        {
            // Relies on particleStunned, which Awake loads.
            ship.ParticleStun = UnityEngine.Object.Instantiate(particleStunned);
            ship.ParticleStun.transform.SetParent(ship.transform);
            ship.ParticleStun.transform.localPosition = Vector3.zero;
            ship.ParticleStun.SetScale(scale);
        }

        if(withOutline)
        {
            // Outlines are two extra shadow objects per sprite, made from the two outline data
            // sets. Other shadow-casting sprites get the same shadow and outlines below.
            ship.Shadows.Add(AddShadow(ship.Sprite, FxData.OutlineShip, scale));
            ship.Shadows.Add(AddShadow(ship.Sprite, FxData.OutlineShip2, scale));
        }

        foreach (SpriteRenderer sr in ship.OtherSpritesCastingShadows)
        {
            ship.Shadows.Add(AddShadow(sr, FxData.ShadowShip, scale));

            if (withOutline)
            {
                ship.Shadows.Add(AddShadow(sr, FxData.OutlineShip, scale));
                ship.Shadows.Add(AddShadow(sr, FxData.OutlineShip2, scale));
            }
        }

        // A reflection is added only for ships that can cross water, or for the player regardless.
        if (withReflection && (ship.CanOverWater || isPlayer))
        {
            ship.Reflection = AddReflection(ship.Sprite, ship.SurfaceHandler);
        }
    }

    public static ParticleSystem AddWaterParticle(bool isPlayer, Transform transform, WaterType waterType)
    {
        ParticleSystem particle = UnityEngine.Object.Instantiate(isPlayer ? particlesWaterPlayer[waterType] : particlesWaterEnemy[waterType]);
        particle.transform.SetParent(transform);
        particle.transform.localPosition = Vector3.zero;
        particle.transform.SetLocalEulerZ(0);
        // Cleared and stopped so the particle stays silent until ShipManageSurface plays it.
        particle.Clear(); particle.Stop();

        return particle;
    }

    public static Tweener BloomToBiomeSettings(float duration)
    {
        // Tweens bloom back to the current biome's intensity over the given duration.
        return PostProcessManager.Bloom(FxData.GetBiomeData(BiomeManager.Current).BloomIntensity, duration, 1, true);
    }
}
