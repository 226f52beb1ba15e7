/*
 * A static facade over MasterAudio that turns Sfx values or string ids into group names with Str()
 * and forwards play, fade, pitch, volume and stop calls. One-shot plays consult the shared
 * PlayedThisFrame map and are skipped for an id flagged true, while the loop and stop methods
 * first check that MasterAudio is ready. The Sfx overloads at the end convert the value and
 * delegate to the string versions. Volume changes combine two user settings and notify listeners
 * through SoundVolumeChanged.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public abstract class Sounds
{
    private const string TweenBusPitchId = "TweenBusPitch";

    /// <summary>
    /// Logs and returns false until MasterAudio reports its sounds ready; only the loop and stop
    /// methods use it.
    /// </summary>
    private static bool IsReady
    {
        get
        {
            if (!MasterAudio.SoundsReady)
            {
                SGDebug.Log("MasterAudio is not ready.");
                return false;
            }

            return true;
        }
    }

    public static event System.Action SoundVolumeChanged;

    /// <summary>
    /// An id that is absent or mapped to false may play; an id mapped to true is blocked.
    /// </summary>
    public static Dictionary<string, bool> PlayedThisFrame = new Dictionary<string, bool>();

    private static bool CanPlaySound(string id)
    {
        return !PlayedThisFrame.ContainsKey(id) || PlayedThisFrame[id] == false;
    }

    public static void Fade(Sfx id, float to, float duration, bool andStop = false)
    {
        // Fades only a group that is already playing; andStop is passed through as MasterAudio's
        // stop-after-fade flag.
        if (MasterAudio.IsSoundGroupPlaying(id.Str()))
        {
            MasterAudio.FadeSoundGroupToVolume(id.Str(), to, duration, null, andStop);
        }
    }

    public static bool IsPlaying(Sfx id)
    {
        return MasterAudio.IsSoundGroupPlaying(id.Str());
    }

    public static void Glide(Sfx id, float pitchAddition, float duration)
    {
        MasterAudio.GlideSoundGroupByPitch(id.Str(), pitchAddition, duration);
    }

    public static void Play3D(string id, UnityEngine.Transform transform, float volumePercent = 1, float? pitch = null, float delay = 0, string variationId = null)
    {
        if (CanPlaySound(id))
        {
            // Flags the id before playing, so later Play3D or Play calls with the same id are
            // skipped while the flag stays true.
            PlayedThisFrame[id] = true;
            MasterAudio.PlaySound3DAtTransformAndForget(id.Str(), transform, volumePercent, pitch, delay, variationId);
        }
    }

    public static PlaySoundResult Play3DLoop(string id, UnityEngine.Transform transform, float volumePercent = 1)
    {
        if (!IsReady)
        {
            return null;
        }

        return MasterAudio.PlaySound3DFollowTransform(id.Str(), transform, volumePercent);
    }

    public static PlaySoundResult Play(string id, float volumePercent = 1, float? pitch = null, float delay = 0, string variationId = null)
    {
        if (CanPlaySound(id))
        {
            // Checks the flag but does not set it, and returns null when the id is blocked.
            return MasterAudio.PlaySound(id.Str(), volumePercent, pitch, delay, variationId);
        }

        return null;
    }

    public static PlaySoundResult PlayLoop(string id, float volume, float fadeInDuration = 0.3f)
    {
        if (!IsReady)
        {
            return null;
        }

        // Starts the loop only if the group is not already playing, so repeated calls don't stack.
        // The group is set to volume 0 and then faded up over fadeInDuration; null is returned if
        // it was already playing.
        if (!MasterAudio.IsSoundGroupPlaying(id.Str()))
        {
            var res = MasterAudio.PlaySound(id.Str());

            MasterAudio.SetGroupVolume(id.Str(), 0);
            MasterAudio.FadeSoundGroupToVolume(id.Str(), volume, fadeInDuration);

            return res;
        }

        return null;
    }

    public static void Stop(string id)
    {
        if (!IsReady)
        {
            return;
        }

        MasterAudio.StopAllOfSound(id);
    }

    public static void SetPitch(Sfx id, float pitch)
    {
        // true makes every variation of the group take the new pitch.
        MasterAudio.ChangeVariationPitch(id.Str(), true, id.Str(), pitch);
    }

    public static void SetVolume(Sfx id, float volume)
    {
        MasterAudio.SetGroupVolume(id.Str(), volume);
    }

    public static void SetSettingVolume(float volume)
    {
        // The setting is stored first so UpdateVolume reads the new value.
        UserSettingsData.SoundsVolume = volume;
        UpdateVolume();
    }

    public static void PlayBattleVictory(Boss boss)
    {
        // Picks the victory sound from substrings of the boss's name, checked in the order Boss4,
        // Darker, Scarab, and otherwise VictoryBoss3; a null boss plays MisBossDefeatFire.
        Play(boss == null ? Sfx.MisBossDefeatFire : boss.name.Contains("Boss4") ? Sfx.VictoryBoss4 : boss.name.Contains("Darker") ? Sfx.VictoryBossDarker : boss.name.Contains("Scarab") ? Sfx.VictoryBossScarab : Sfx.VictoryBoss3);
    }

    public static void StopLoop(string id)
    {
        if (!IsReady)
        {
            return;
        }

        // Stops the group only while it plays, whereas Stop stops it whenever MasterAudio is
        // ready.
        if (MasterAudio.IsSoundGroupPlaying(id.Str()))
        {
            MasterAudio.StopAllOfSound(id);
        }
    }

    public static void UpdateVolume()
    {
        // For example, a sounds volume of 0.5 and a master volume of 0.8 set MasterAudio's master
        // level to 0.4.
        MasterAudio.MasterVolumeLevel = UserSettingsData.SoundsVolume * UserSettingsData.MasterVolume;

        SoundVolumeChanged?.Invoke();
    }

    /// <summary>
    /// Like every Sfx overload below, this passes the converted id to the string version, so the
    /// same flag and readiness checks apply.
    /// </summary>
    public static void Play3D(Sfx id, UnityEngine.Transform transform, float volumePercent = 1, float? pitch = null, float delay = 0, string variationId = null)
    {
        Play3D(id.Str(), transform, volumePercent, pitch, delay, variationId);
    }

    public static PlaySoundResult Play3DLoop(Sfx id, UnityEngine.Transform transform, float volumePercent = 1)
    {
        return Play3DLoop(id.Str(), transform, volumePercent);
    }

    public static PlaySoundResult Play(Sfx id, float volumePercent = 1, float? pitch = null, float delay = 0, string variationId = null)
    {
        return Play(id.Str(), volumePercent, pitch, delay, variationId);
    }

    public static PlaySoundResult PlayLoop(Sfx id, float volume, float fadeInDuration = 0.3f)
    {
        return PlayLoop(id.Str(), volume, fadeInDuration);
    }

    public static void StopLoop(Sfx id)
    {
        StopLoop(id.Str());
    }

    public static void Stop(Sfx id)
    {
        Stop(id.Str());
    }
}
