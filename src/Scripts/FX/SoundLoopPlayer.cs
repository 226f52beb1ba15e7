/*
 * Plays a looping 3D sound while the player is within range, outside the game state nothing
 * happens. The stop radius is 5 units larger than the start radius, so the loop does not flicker
 * at the edge. SetActive(false) stops a playing loop and halts the distance checks.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SoundLoopPlayer : MonoBehaviour {

        [SerializeField] string sound;
        [SerializeField] float playDistance = 20;

        bool active;
        float playDistanceSqr;
        float stopDistanceSqr;
        bool playing;
        PlaySoundResult soundResult;

        void Awake() {
                active = true;
        }

        void Start() {
                playDistanceSqr = Mathf.Pow(playDistance, 2);
                // The default of 20 starts the loop under 20 units and stops it beyond 25. Both
                // radii are squared so they can be compared with sqrMagnitude without a square
                // root.
                stopDistanceSqr = Mathf.Pow(playDistance + 5, 2);
        }

        public void Play() {
                soundResult = Sounds.Play3DLoop(sound, transform);
                playing = true;
        }

        public void Stop() {
                soundResult?.ActingVariation.Stop();
                playing = false;
        }

        public void SetActive(bool active) {
                this.active = active;
                if (!active && playing) Stop();
        }

        void Update() {
                if (GameManager.State != GameState.Game || !active) return;
                var distSqr = (Player.Position - transform.position).sqrMagnitude;
                if (!playing) {
                        if (distSqr < playDistanceSqr) Play();
                } else {
                        if (distSqr > stopDistanceSqr) Stop(); //hysteresis
                }
        }
}
