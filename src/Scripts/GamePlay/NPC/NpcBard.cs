/*
 * Plays the town song from a freed bard NPC and tracks how long the player listens to it. While
 * the player is within 20 units, a looped 3D sound is started if it is not already playing, at the
 * same position as the town music track. Time spent within 5 units counts toward a one-time flag
 * and an achievement. Outside town the component disables itself and stops its music particles in
 * Awake.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class NpcBard : MiniBehaviour
{
    [SerializeField]
    bool inTown;

    [SerializeField]
    ParticleSystem particlesMusic;
    public ParticleSystem ParticlesMusic => particlesMusic;

    Npc npc;
    /// <summary>
    /// Seconds the player has stayed within 5 units; reset to 0 between 5 and 20 units, but left as
    /// is beyond 20.
    /// </summary>
    float listenDuration;

    protected override void Awake()
    {
        base.Awake();
        npc = GetComponent<Npc>();

        if(!inTown)
        {
            enabled = false;
            particlesMusic.Stop();
        }
    }

    void Update()
    {
        if (EndingCutscene.IsRunning || !npc.Freed)
        {
            return;
        }

        float distPlayer = Vector2.Distance(Player.Position, transform.position);
        if (distPlayer <= 20)
        {
            if(distPlayer < 5)
            {
                listenDuration += SGTime.DeltaTime;
                // TryFlag returns true only when it sets the flag, so the achievement call runs
                // once per saved state even though Update keeps running past 15 seconds.
                if(listenDuration >= 15 && WorldState.TryFlag(WorldState.BardListened))
                {
                    SteamIntegration.UnlockAchievement(Achievements.ListenBard);
                }
            }
            else
            {
                listenDuration = 0;
            }

            if (!Sounds.IsPlaying(Sfx.TownSing))
            {
                SoundGroupVariation sgv = Sounds.Play3DLoop(Sfx.TownSing, transform, UserSettingsData.MusicVolume * UserSettingsData.MasterVolume).ActingVariation;
                Debug.Log("soundGroupVariation = " + sgv);
                Debug.Log("Music.Source = " + Music.Source);
                Debug.Log("Music.Source.time = " + Music.Source.time);
                // The modulo keeps the offset inside the town track length, for example time 130
                // with a duration of 60 jumps the bard loop to 10 seconds.
                float jumpTime = Music.Source.time % Music.MusicTownDuration;
                Debug.Log("Bard song jump to = " + jumpTime);
                sgv.JumpToTime(jumpTime);
            }
        }
        else
        {
            // Leaving the 20-unit radius stops the loop, so coming back restarts it at the music's
            // current offset.
            Sounds.StopLoop(Sfx.TownSing);
        }
    }
}
