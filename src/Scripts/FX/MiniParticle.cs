/*
 * A pooled debris particle that Pop launches with a random impulse and bounce. It either fades out
 * and returns to the pool, or stops and raises AutoCollected. Update counts its lifetime only
 * while the player is active. CheckSurface ends it early once it has bounced and touches either of
 * two layer masks. ResetItem must run before reuse to restore the collider, scale and alpha that
 * the fade changed.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class MiniParticle : MonoBehaviour, IPoolable {

        [SerializeField] Sprite[] sprites;

        [SerializeField] Couple explosionForce;
        [SerializeField] Couple bounceForce;
        [SerializeField] float bounceCoef;

        [Space]
        [SerializeField] float duration;
        [SerializeField] bool fadeAway;

        Rigidbody2D rigid;
        SpriteRenderer sprite;
        Collider2D coll;
        Bounce bounce;
        Vector3 move;
        Vector2 shadowScaleOrigin;
        SpriteRenderer shadow;
        float timeAlive;
        float durationRand;
        float shadowAlphaOrigin;

        const float FadeAwaySpeed = 2;
        const float DurationRandRatio = 0.2f;

        bool bouncedOnce;

        public event IPoolable.ItemRecycled Recycled;

        public event Action AutoCollected;

        void Awake() {
                sprite = GetComponentInChildren<SpriteRenderer>();
                coll = GetComponent<Collider2D>();
                bounce = GetComponentInChildren<Bounce>();
                rigid = GetComponent<Rigidbody2D>();

                // Stays disabled until Pop, so Update does not run on unused pooled particles.
                enabled = false;
                shadow = gameObject.GetComponentNamed<SpriteRenderer>("Shadow");
                shadowScaleOrigin = shadow.transform.localScale;
                shadowAlphaOrigin = shadow.color.a;

                bounce.Bounced += OnBounce;
        }

        public void Pop(Vector2 pos, float coefExplosion = 1, float coefBounce = 1, int size = -1) {
                transform.position = pos;

                timeAlive = 0;
                var randRange = duration * DurationRandRatio;
                // The lifetime is spread evenly up to 20% either side of duration. If Maths.Rand
                // spans 0 to 1, a duration of 5 gives randRange 1 and a lifetime between 4 and 6.
                durationRand = duration - randRange + randRange * Maths.Rand * 2;

                // A size of -1, or an index past the sprite array, keeps the current sprite.
                // Otherwise the shadow grows with size, so size 2 triples the original shadow
                // scale.
                if (size != -1 && size < sprites.Length) {
                        sprite.sprite = sprites[size];
                        shadow.transform.localScale = shadowScaleOrigin * (size + 1);
                }

                bounce.StartBounce(bounceForce.Rand * coefBounce, bounceCoef);
                // Simulation is switched back on because the collect branch of End turns it off.
                enabled = rigid.simulated = true;
                rigid.AddForce(explosionForce.Rand * Maths.RandVector2 * coefExplosion, ForceMode2D.Impulse);
        }

        void Update() {
                if (!GameManager.InGame) return;
                CheckSurface();
                // A duration of -1 means no timed end. Update disables itself after one surface
                // check, so such a particle ends only through the bounce callback.
                if (duration == -1) {
                        enabled = false;
                        return;
                }

                // Lifetime does not advance while the player is inactive.
                if (Player.Instance.Active) {
                        timeAlive += SGTime.DeltaTime;
                        if (timeAlive >= durationRand) End();
                }
        }

        void CheckSurface() {
                // Surface contact counts only after the first bounce, so a particle popped onto
                // the surface is not ended at once.
                if (!bouncedOnce) return;
                if (Physics2D.IsTouchingLayers(coll, 65536) || Physics2D.IsTouchingLayers(coll, 16)) {
                        rigid.velocity = Vector2.zero;
                        End();
                }
        }

        void End() {
                // The fade is incremental: End runs once per frame from Update. Each call shrinks
                // the scale by 0.4 per second while x is above 0.8 and lowers alpha by 2 per
                // second, so full alpha reaches zero in about half a second and then Recycle runs.
                if (fadeAway) {
                        coll.enabled = false;
                        if (transform.localScale.x > 0.8f) transform.localScale -= Vector3.one * DurationRandRatio * 2 * SGTime.DeltaTime;
                        sprite.SetAlpha(sprite.color.a - FadeAwaySpeed * SGTime.DeltaTime);
                        shadow.SetAlpha(shadow.color.a - FadeAwaySpeed * SGTime.DeltaTime);
                        if (sprite.color.a <= 0) Recycle();
                } else {
                        //not too far away
                        if (Vector2.Distance(Player.Position, transform.position) > 50) {
                                // A particle more than 50 units from the player is snapped onto
                                // the player before being handed to AutoCollected.
                                transform.position = Player.Position;
                        }
                        sprite.sortingLayerName = SRSortingLayers.Particles1;
                        rigid.simulated = false;
                        bounce.enabled = false;
                        AutoCollected?.Invoke();
                        // Disabling stops Update, so this branch runs only once.
                        enabled = false;
                }
        }

        void OnBounce() {
                bouncedOnce = true;
                CheckSurface();
        }

        public IPoolable ResetItem() {
                // Undoes what the surface check and the fade changed, and returns itself for the
                // pool.
                bouncedOnce = false;
                coll.enabled = true;
                transform.localScale = Vector3.one;
                sprite.SetAlpha(1);
                shadow.SetAlpha(shadowAlphaOrigin);
                return this;
        }

        public void Recycle() {
                // The object is deactivated before the event fires, so listeners already see it
                // inactive.
                gameObject.SetActive(false);
                Recycled?.Invoke(this);
        }

}
