/*
 * Scales the audio source's volume by the master volume each time the sound volume event fires,
 * using the volume found at Awake as the base.
 */
using UnityEngine;

public class AudioSourceVolumeUpdater : MonoBehaviour
{
    AudioSource audioSource;
    float baseVolume;
    void Awake()
    {
        audioSource = GetComponent<AudioSource>();
        baseVolume = audioSource.volume;
        Sounds.SoundVolumeChanged += UpdateVolume;
    }
    void OnDestroy()
    {
        // Unsubscribing stops the static event from reaching this destroyed component.
        Sounds.SoundVolumeChanged -= UpdateVolume;
    }
    void UpdateVolume()
    {
        audioSource.volume = DarkTonic.MasterAudio.MasterAudio.MasterVolumeLevel * baseVolume;
    }
}
