/*
 * Fires an earth tremor at random intervals while the component is enabled, and once at full
 * intensity when an encounter close begins. Each tremor spawns particles at random camera
 * positions, plays a small or big tremor sound and runs a two-phase camera shake. All of these are
 * scaled by the intensity divided by the maximum.
 */
using DG.Tweening;
using DarkTonic.MasterAudio;
using UnityEngine;

public class EarthTremorFx : MonoBehaviour
{
    [SerializeField] string[] particles;
    public bool playOnAwake;
    public bool triggerOnEncounterClose;
    public float chanceToOccur;
    public Couple intervalRange;
    public Couple intensityRange;
    public Couple shakeRange;
    public Couple volumeRange;
    float cnt, currInterval;
    void Awake()
    {
        currInterval = intervalRange.Rand;
        if (playOnAwake)
            Play();
        else
            Stop();
        EncounterClose.StaticBegun += OnEncounterCloseBegun;
    }
    void OnDestroy()
    {
        EncounterClose.StaticBegun -= OnEncounterCloseBegun;
    }
    void OnEncounterCloseBegun()
    {   
        // The static event reaches every instance, so inactive or stopped instances ignore it.
        if (gameObject.activeInHierarchy && enabled)
            Shake(intensityRange.Max);
    }
    public void Play()
    {
        enabled = true;
    }
    public void Stop()
    {
        enabled = false;
    }
    void Shake(float intensity)
    {
        // A ratio above 0.5 counts as huge. For example, intensity 6 with a maximum of 10 gives
        // particles at 1.5x scale, the big sound and 4 s shake halves.
        float ratio = intensity / intensityRange.Max;
        bool hugeIntensity = ratio > 0.5f;
        // One burst of every listed particle is spawned per intensity unit, each 0.05 s after the
        // one before.
        for (int i = 0; i < intensity; i++)
        {
            Vector2 randPos = CameraManager.Camera.RandomPos();
            foreach (string p in particles)
                ParticleMaster.Play(p, randPos, i * 0.05f, "").SetScale(hugeIntensity ? 1.5f : 1f);
        }
        if (volumeRange.Max != 0f)
            Sounds.Play(hugeIntensity ? Sfx.EarthTremorBig : Sfx.EarthTremorSmall, volumeRange.GetValueByRatio(ratio));
        if (shakeRange.Max != 0f)
        {
            float shake = shakeRange.GetValueByRatio(ratio);
            float halfDuration = hugeIntensity ? 4f : 2f;
            // The shake ramps in, then a plain shake of the same length follows, unless another
            // camera tween is running at that moment.
            CameraFx.ShakePosIn(halfDuration, shake, 50, 8, false)
                .OnComplete(() => CameraFx.ShakePos(halfDuration, shake, 50, false, true));
        }
    }
    void Update()
    {
        cnt += SGTime.DeltaTime;
        if (cnt >= currInterval)
        {
            cnt = 0f;
            currInterval = intervalRange.Rand;
            // A draw above chanceToOccur skips this interval without a tremor.
            if (Maths.Rand > chanceToOccur)
                return;
            Shake(Mathf.RoundToInt(intensityRange.Rand));
        }
    }
}
