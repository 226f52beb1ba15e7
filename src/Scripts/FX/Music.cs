/*
 * A static wrapper over a MasterAudio playlist controller that picks and plays the game's music.
 * Play starts the playlist if needed and skips a clip that is already loaded. Otherwise it records
 * Current and Previous and triggers the clip, swapping Town and TownCave for a variant chosen by
 * NPC rescue progress. PlayBiome defers Play by a quarter second under a tween id that Play and
 * Stop kill, so only the latest request survives. PlayBattle remembers the pre-battle clip for
 * ResumeAfterBattle, and the pause helpers lower or restore volume only if music was playing.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using DG.Tweening;
using UnityEngine;

public static class Music {

        public const string PlaylistId = "Playlist";
        public const string PlaylistControler = "PlaylistController";
        public const string TweenDelayPlayMusic = "TweenDelayPlayMusic";

        /// <summary>
        /// These clips are rewound to zero whenever they are triggered, instead of continuing from
        /// the playlist source's current time.
        /// </summary>
        static readonly List<Clips> ClipToRestart = new() { Clips.TitleScreen, Clips.Race, Clips.Snow, Clips.Tower, Clips.Temple };

        public static Clips Current { get; private set; }
        public static Clips Previous { get; private set; }
        public static Clips PreviousBeforePause { get; private set; }

        static readonly Clips[] TownClips = { Clips.TownA, Clips.TownB, Clips.TownC, Clips.TownD };
        public const float MusicTownDuration = 36.09f;

        static Clips musicBeforeBattle;

        /// <summary>
        /// Set true when Play triggers a clip, and false on a fade to zero or on Stop. The pause
        /// helpers read it.
        /// </summary>
        static bool playing;
        static bool wasPlayingBeforePause;

        /// <summary>
        /// The controller is looked up by name on every access instead of being cached.
        /// </summary>
        static PlaylistController playlist => PlaylistController.InstanceByName(PlaylistControler);
        public static AudioSource Source => playlist.CurrentPlaylistSource;

        public static void Fade(float toVolume, float duration = 1) {
                // A fade to zero marks the music as not playing, so LowerMusicForPause later
                // leaves it alone.
                if (toVolume == 0) playing = false;
                // Without a loaded playlist, the fade is skipped.
                if (playlist != null && playlist.HasPlaylist) MasterAudio.FadePlaylistToVolume(PlaylistControler, toVolume, duration);
        }

        //cycle npc by progress
        static Clips GetTownClip() {
                float tinyNpcWeight = 0.5f; //worth half a normal npc to finish town music
                // This is a weighted rescue ratio. With 3 of 8 NPCs and 2 of 4 tiny ones freed, it
                // gives (3 + 1) / (8 + 2) = 0.4.
                float progress = (WorldState.NbNpcFreed + WorldState.NbNpcTinyFreed * tinyNpcWeight) / (WorldState.ListNpcToFree.Length + WorldState.MaxNbNpcTiny * tinyNpcWeight);
                progress = Mathf.Clamp01(progress);        //watch out you went over 100%
                // Maps progress onto the four variants by rounding. For example, 0.4 × 3 = 1.2
                // gives index 1. Only progress above 5/6 reaches the last variant, because 2.5
                // rounds to even.
                int clipIndex = Mathf.RoundToInt(progress * (TownClips.Length - 1));
                Debug.Log($"Freed {WorldState.NbNpcFreed} npc and {WorldState.NbNpcTinyFreed} spirit. Total progress {progress} so, music index {clipIndex}");
                return TownClips[clipIndex];
        }

        public static void Play(Clips clip, bool forceRestart = false) {
                // Cancels a pending delayed PlayBiome so it cannot override this request.
                DOTween.Kill(TweenDelayPlayMusic);
                // Restores full volume over 1.5 s even when the clip does not change.
                Fade(1, 1.5f);
                if (!playlist.HasPlaylist) MasterAudio.StartPlaylist(PlaylistControler, PlaylistId.Str());
                if (Source != null) {
                        // Returns early when the source already holds a clip whose name matches
                        // the requested clip's string, so the same track is not restarted.
                        if (Source.clip != null) if (Source.clip.name == clip.Str()) return;
                }

                //start from beginning
                if ((playlist.CurrentPlaylistClip == null || clip != Current)) {
                        Previous = Current;
                        Current = clip;
                        playing = true;
                        if (clip == Clips.Town || clip == Clips.TownCave) clip = GetTownClip();
                        MasterAudio.TriggerPlaylistClip(PlaylistControler, clip.Str());
                        // Rewinds clips listed in ClipToRestart, or any clip when forceRestart is
                        // set. The list is checked against the clip after town substitution.
                        if (ClipToRestart.Contains(clip) | forceRestart) {
                                playlist.CurrentPlaylistSource.time = 0;
                        }
                }
        }

        public static void PlayBiome(Biome biome) {
                // This relies on the biome's string converting to a Clips value of the same name.
                Clips clip = biome.Str().ToEnum<Clips>();
                DOTween.Kill(TweenDelayPlayMusic);
                // The delay and shared id make rapid biome changes collapse into the last one.
                DOVirtual.DelayedCall(0.25f, () => Play(clip)).SetId(TweenDelayPlayMusic);
        }

        public static void PlayBattle(Boss boss, bool forceMiniBoss = false) {
                // Saved before Play changes Current, so ResumeAfterBattle can return to it.
                musicBeforeBattle = Current;
                // Boss clips are chosen in this order: forced mini-boss first. With no boss, it is
                // VoidBoss in the Void biome, else Boss1. Then come name matches for Boss4,
                // Darker, BossTrueLast and Scarab, then MiniBoss, else Boss2. The result is always
                // force-restarted.
                Play(
                        forceMiniBoss
                                ? Clips.Boss0
                                : boss == null
                                        ? BiomeManager.Current == Biome.Void ? Clips.VoidBoss : Clips.Boss1
                                        : boss.name.Contains("Boss4")
                                                ? Clips.Boss4
                                                : boss.name.Contains("Darker")
                                                        ? Clips.BossDark
                                                        : boss.name.Contains("BossTrueLast")
                                                                ? Clips.BossTrueLast
                                                                : boss.name.Contains("Scarab")
                                                                        ? Clips.BossScarab
                                                                        : boss.MiniBoss
                                                                                ? Clips.Boss0
                                                                                : Clips.Boss2, true
                        );
        }

        public static void ResumeAfterBattle() {
                Play(musicBeforeBattle);
        }

        public static void LowerMusicForPause() {
                // Remembering this lets ResumeMusicVolumeAfterPause raise only the volume that was
                // actually lowered.
                wasPlayingBeforePause = playing;
                if (playing) Fade(0.2f, 0.75f);
        }

        public static void ResumeMusicVolumeAfterPause() {
                if (wasPlayingBeforePause) Fade(1, 0.75f);
        }

        public static void Pause() {
                // The playlist is paused only when the fade to silence completes, through the
                // completion callback.
                playlist.FadeToVolume(0, 0.35f, playlist.PausePlaylist);
        }

        public static void Resume() {
                // Unpauses first, then fades back up to full volume.
                playlist.UnpausePlaylist();
                playlist.FadeToVolume(1, 0.5f);
        }

        public static void SetSettingVolume(float volume) {
                UserSettingsData.MusicVolume = volume;
                UpdateVolume();
        }

        public static void Stop() {
                playing = false;
                DOTween.Kill(TweenDelayPlayMusic);
                // While MasterAudio reports its sounds not ready, the playlist is not stopped, but
                // the flag and any pending delayed play are still cleared.
                if (!MasterAudio.SoundsReady) return;
                playlist.StopPlaylist();
        }

        public static void UpdateVolume() {
                // The effective volume is the product of the two settings. Music 0.5 with master
                // 0.8 gives 0.4, applied to the playlists and to the TownMusic bus.
                float vol = UserSettingsData.MusicVolume * UserSettingsData.MasterVolume;
                MasterAudio.PlaylistMasterVolume = vol;
                MasterAudio.SetBusVolumeByName("TownMusic", vol);
        }
}
