/*
 * Makes an idle enemy give itself away from time to time. While its pattern manager is not
 * running, a timer counts up to a random interval and then shakes a target transform. It also
 * plays a 3D sound if a name is set and a particle if one is assigned.
 */
using DG.Tweening;
using UnityEngine;

public class FxHiddenEnemy : MonoBehaviour {

        [SerializeField] string sound;
        [SerializeField] ParticleSystem particle;
        [SerializeField] Transform shakeTarget;
        float cnt;
        float interval;
        Enemy enemy;

        void Awake() {
                SetInterval();
                enemy = GetComponent<Enemy>();
        }

        void SetInterval() {
                // The integer overload of Random.Range excludes its upper bound, so the interval
                // is 3 or 4 seconds, never 5.
                interval = Random.Range(3, 5);
        }

        void Update() {
                // A running pattern pauses the timer without resetting it.
                if (enemy.PatternManager.Running) return;
                cnt += SGTime.DeltaTime;
                if (cnt > interval) {
                        cnt = 0;
                        SetInterval();
                        DOTween.Sequence()
                                .Append(shakeTarget.DOShakePositionIn(1, new Vector3(0.07f, 0.01f, 0), 4, 8, false))
                                .Append(shakeTarget.DOShakePosition(1, new Vector3(0.08f, 0, 0), vibrato: 6));
                        if (sound != "") Sounds.Play3D(sound, transform);
                        if (particle != null) particle.Play();
                }
        }

}
