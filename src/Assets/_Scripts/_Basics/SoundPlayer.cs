/*
 * Plays a named sound after random delays, with each play scheduling the next, or whenever an
 * attached particle system restarts its loop. The delays are DOTween delayed calls tagged with a
 * per-instance id, so Stop and OnDestroy can kill them.
 */
using DG.Tweening;
using UnityEngine;

public class SoundPlayer : MonoBehaviour
{
    [SerializeField] private string sound;
    [SerializeField] private bool playAtRandomInterval;
    [SerializeField] private bool playOnParticleLoop;
    [SerializeField] private bool sound3D = true;
    [SerializeField] private Couple interval;

    private ParticleSystem particle;
    private float prevParticleTime;

    #region Properties
    private string TweenId => "SoundPlayerInterval" + GetInstanceID();
    #endregion

    private void Awake()
    {
        if (playOnParticleLoop)
        {
            // Update reads the particle system and runs only in this mode.
            enabled = true;
            particle = GetComponent<ParticleSystem>();
        }
        else
        {
            enabled = false;
        }

        if (playAtRandomInterval)
        {
            StartPlay();
        }
    }

    public void SetActive(bool active)
    {
        if (active)
        {
            StartPlay();
        }
        else
        {
            Stop();
        }
    }

    public void StartPlay()
    {
        // The delay is drawn from interval.Rand; the false argument makes it follow scaled time.
        DOVirtual.DelayedCall(interval.Rand, PlaySound, false).SetId(TweenId);
    }

    public void Stop()
    {
        DOTween.Kill(TweenId);
        Sounds.Stop(sound);
    }

    private void OnDestroy()
    {
        DOTween.Kill(TweenId);
    }

    private void Update()
    {
        // A particle time lower than last frame's means the system looped back to its start.
        if (particle.time < prevParticleTime)
        {
            PlaySound();
        }

        prevParticleTime = particle.time;
    }

    private void PlaySound()
    {
        if (playAtRandomInterval)
        {
            // Reschedules before the active check, so the chain continues while the object is
            // inactive, just without sound.
            StartPlay();
        }

        if (!gameObject.activeInHierarchy) return;

        if (sound3D)
        {
            Sounds.Play3D(sound, transform);
        }
        else
        {
            Sounds.Play(sound);
        }
    }
}
