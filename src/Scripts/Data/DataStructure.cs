/*
 * Serializable data containers that the inspector fills in for camera animation, enemy and NPC
 * wobble, bounded float values, effect bundles, movement, stats, post-processing, camera travel
 * and XP. Most classes only expose their fields through read-only properties. FxDataStru.PlayAllFx
 * does the main work: it plays sounds and particles with a fallback for name suffixes, then
 * applies squash, controller rumble, slow motion and camera shake, scaled by a size argument.
 * StatsCostDataStru adds up its per-level costs only up to the level cap that PlayerData reports
 * for its stat.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Random = UnityEngine.Random;
using DG.Tweening;
using DarkTonic.MasterAudio;

[Serializable]
public class CameraAnimDataStru
{
    public float Power;
    public float Duration;
    public AnimationCurve Curve;
    public bool IsUnscaled;

    public CameraAnimDataStru(float power, float duration, AnimationCurve curve, bool isUnscaled)
    {
        Power = power;
        Duration = duration;
        Curve = curve;
        IsUnscaled = isUnscaled;
    }
}
[Serializable]
public class EmitterGroup
{
    public BulletEmitter[] Emitters;
}
[Serializable]
public class EnemyAnimData
{
    [SerializeField] bool animated;
    [SerializeField] float wobbleDuration;
    [SerializeField] float wobbleRatio = 1f;
    [SerializeField] float wobbleDelay;
    [SerializeField] float wobbleYOffset = 0.2f;
    [SerializeField] Ease wobbleEase = Ease.OutCubic;

    public bool Animated => animated;
    public float WobbleDuration => wobbleDuration;
    public float WobbleRatio => wobbleRatio;
    public Ease WobbleEase => wobbleEase;
    public float WobbleDelay => wobbleDelay;
    public float WobbleYOffset => wobbleYOffset;
}
[Serializable]
public class FloatGrid4Signed
{
    [Range(-4f, 4f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FloatGrid4
{
    [Range(0f,8f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FloatGrid8
{
    [Range(0f,8f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FloatGrid20
{
    [Range(0f, 20f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FloatGrid4NoNull
{
    /// <summary>
    /// The inspector slider keeps this at 0.05 or above, so a value set through the inspector is
    /// never zero.
    /// </summary>
    [Range(0.05f,20f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FloatGrid10NoNull
{
    [Range(0.05f,10f)]
    public float value;
    private void snap() => value = SnapHelper.Duration(value);
}
[Serializable]
public class FxDataStru
{
    [SerializeField] List<string> sounds;
    [SerializeField] List<string> particles;
    [SerializeField] bool colorWithDurability;
    [SerializeField] float squashRatio;
    [SerializeField] float squashDuration;
    [SerializeField] float slowMotionScale;
    [SerializeField] float slowMotionDuration;
    [SerializeField] float shakeAngleDuration;
    [SerializeField] float shakeAngleStrength;
    [SerializeField] float shakePosDuration;
    [SerializeField] float shakePosStrength;
    [SerializeField] int shakePosVibrato;
    [SerializeField] RumbleDataStru rumble;

    public bool ColorWithDurability => colorWithDurability;

    /// <summary>
    /// Each effect runs only when its settings are active: sounds and particles follow their flags,
    /// squash needs a nonzero ratio, rumble needs rumble data, slow motion needs a nonzero scale,
    /// and each shake needs a nonzero strength. The size argument scales rumble and position shake
    /// but not the angle shake. If position is left at default, particles spawn at the transform,
    /// so an explicit Vector3.zero also lands there.
    /// </summary>
    public void PlayAllFx(Transform transform, string trySuffix = "", float? pitchImpact = null, int size = 1, Vector3 position = default, bool playSounds = true, bool playParticles = true)
    {
        if (playSounds)
        {
            // falls back to the base sound if the suffixed one doesn't exist
            foreach (var soundId in sounds)
            {
                // For example, with soundId "Hit" and suffix "_Metal", "Hit_Metal" plays if that
                // group exists and "Hit" plays otherwise. Only ids containing "Impact" get
                // pitchImpact; the rest get a null pitch.
                Sounds.Play3D(DarkTonic.MasterAudio.MasterAudio.SoundGroupExists(soundId + trySuffix) ? soundId + trySuffix : soundId, transform, 1f, pitch: soundId.Contains("Impact") ? pitchImpact : null);
            }
        }
        if (playParticles)
        {
            // falls back to the base particle if the suffixed one doesn't exist
            foreach (var particleId in particles)
            {
                ParticleMaster.Play(ParticleMaster.Has(particleId + trySuffix) ? particleId + trySuffix : particleId, position == default ? transform.position : position);
            }
        }
        if (squashRatio != 0f)
        {
            // Both axes tween back to 1 over squashDuration. With a ratio of 0.2, the transform
            // starts 1.2 wide and 0.8 tall. The scale always ends at 1, whatever it was before.
            transform.DOScaleX(1f, squashDuration).From(1f + squashRatio);
            transform.DOScaleY(1f, squashDuration).From(1f - squashRatio);
        }

        if (rumble != null)
        {
            // Size grows rumble faster than linearly. Size 1 gives a coefficient of 1, size 4
            // gives 8, and the coefficient multiplies both frequencies and the duration.
            float coef = Mathf.Pow(size, 1.5f);
            InputRumble.Instance.Rumble(rumble.LowFreq * coef, rumble.HighFreq * coef, rumble.Duration * coef);
        }
        // Skipped while the player is already in slow motion, so slow-motion effects do not stack.
        if (!Player.Powers.InSlowMo && slowMotionScale != 0f) SGTime.SlowInOut(slowMotionScale, slowMotionDuration, 0.02f, 0.2f, Ease.OutCubic, Ease.InCubic);
        if (shakePosStrength != 0f)
        {
            // Size 1 clamps up to 1, size 2 gives about 1.33, and size 3 or more caps at 2. The
            // random factor of 0.75 to 1 then shortens and weakens the duration and strength
            // together.
            float coef = Mathf.Clamp(size / 1.5f, 1f, 2f);
            float randomCoef = Random.Range(.75f, 1f);
            CameraFx.ShakePos(shakePosDuration * coef * randomCoef, shakePosStrength * coef * randomCoef, shakePosVibrato, true);
        }
        if (shakeAngleStrength != 0f) CameraFx.ShakeAngle(shakeAngleDuration, shakeAngleStrength, true);
    }
}
[Serializable]
public class MoveDataStru
{
    [SerializeField][Range(0.1f, 100f)]
    public float speedMax; // ~15 should be max value between frame (will be multiplied by difficulty)
    [SerializeField][Range(0.1f, 10f)]
    public float acceleration;
    [SerializeField][Range(1f, 50f)]
    public float dashForce;
    
    /// <summary>
    /// Overwrites this instance's fields in place, so every holder of this reference sees the new
    /// values.
    /// </summary>
    public void CopyValuesOf(MoveDataStru source)
    {
        speedMax = source.speedMax;
        acceleration = source.acceleration;
        dashForce = source.dashForce;
    }
}
[Serializable]
public class NpcFxData
{
    [SerializeField] float wobbleDuration;
    [SerializeField] float wobbleRatio;
    [SerializeField] bool overrideDistances;
    [SerializeField] float overrideDistanceGreet;
    [SerializeField] float overrideDistanceLook;

    public bool OverrideDistances => overrideDistances;
    public float OverrideDistanceLook => overrideDistanceLook;
    public float OverrideDistanceGreet => overrideDistanceGreet;
    public float WobbleDuration => wobbleDuration;
    public float WobbleRatio => wobbleRatio;
}
[Serializable]
public class PlayerStatsDataStru
{
    [SerializeField] Couple stats;
    [SerializeField] int steps;

    public Couple Stats => stats;
    /// <summary>
    /// The steps field is what serves as the level cap when TotalStatsCost adds up costs.
    /// </summary>
    public int LevelMax => steps;
}
[Serializable]
public class PostProcessDataStru
{
    public float GlobalLight = 1f;
    public float Temperature;
    public float Tint;
    public bool ShadowHighlightEnabled;
    public float PostExposure;
    public float Contrast;
    public float Saturation;
    public float BloomIntensity;
    public Color VignetteColor;
    public float VignetteIntensity;
    public float VignetteSmooth;
    public Vector4 Shadows;
    public Vector4 Midtones;
    public Vector4 Highlights;
}
[Serializable]
public class RumbleDataStru
{
    public float Duration;
    public float LowFreq;
    public float HighFreq;
}
[Serializable]
public class ShadowDataStru
{
    [SerializeField] Color color;
    [SerializeField] Vector3 offset;

    public Vector3 Offset => offset;
    public Color Color => color;
}
[Serializable]
public class StatsCostDataStru
{
    public Stats stats;
    public int level1;
    public int level2;
    public int level3;
    public int level4;
    public int level5;
    public int level6;
    public int level7;
    
    /// <summary>
    /// Looked up through PlayerData on every read, so TotalStatsCost queries it up to six times.
    /// </summary>
    int levelMax => PlayerData.GetStatsData(stats).LevelMax;
    /// <summary>
    /// Always counts level1, then adds each further level only while levelMax exceeds the previous
    /// level number. A levelMax of 3 gives level1 + level2 + level3. A levelMax of 1 or less gives
    /// level1 alone, and 7 or more gives all seven.
    /// </summary>
    public int TotalStatsCost()
    {
        int value = level1;
        if (levelMax > 1) value += level2;
        if (levelMax > 2) value += level3;
        if (levelMax > 3) value += level4;
        if (levelMax > 4) value += level5;
        if (levelMax > 5) value += level6;
        if (levelMax > 6) value += level7;
        return value;
    }
}
[Serializable]
public class TravelingDataStru
{
    public float Delay;
    public float TimeAtDestination;
    public float Zoom;
    [Range(0f, 3)]
    public float SpeedCoef;

    /// <summary>
    /// The parameters come in a different order from the fields: delay, speedCoef,
    /// timeAtDestination, then an optional zoom that defaults to 0.
    /// </summary>
    public TravelingDataStru(float delay, float speedCoef, float timeAtDestination, float zoom = 0f)
    {
        Delay = delay;
        SpeedCoef = speedCoef;
        Zoom = zoom;
        TimeAtDestination = timeAtDestination;
    }
}

//XP RELATED DATA
[Serializable]
public class HpEnemyDataStru
{
    public int level;
    public int hp;
    
    public HpEnemyDataStru(int level, int hp)
    {
        this.level = level;
        this.hp = hp;
    }
}
[Serializable]
public class XpGainDataStru
{
    int enemyLevel;
    int playerLevel;
    float xpGain;

    /// <summary>
    /// The level arguments come player first, the reverse of the field order. The integer xpGain is
    /// stored in a float field.
    /// </summary>
    public XpGainDataStru(int playerLevel, int enemyLevel, int xpGain)
    {
        this.enemyLevel = enemyLevel;
        this.playerLevel = playerLevel;
        this.xpGain = xpGain;
    }
}
