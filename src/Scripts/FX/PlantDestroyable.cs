/*
 * A destructible plant with hit points, a short recovery window, sound and particle feedback, and
 * optional regrowth. Damage arrives through CheckCollision or GetDamaged. At zero hit points,
 * GetDestroyed makes UpdateState hide the intact sprites and colliders and show the cut sprites.
 * With growBack, a ten-second delayed call regrows the plant. Player.Restored restores it at once
 * and cancels any pending regrowth.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class PlantDestroyable : BaseDestroyable {

        [SerializeField] PlantType type;
        [SerializeField] string sfxDamaged;
        [SerializeField] string sfxDamagedBis;
        [SerializeField] string sfxDestroyed;
        [SerializeField] string sfxDestroyedBis;
        [SerializeField] bool destroyedOnTouch;
        [SerializeField] bool growBack;
        [SerializeField] bool dropEnergy;
        [SerializeField] float hpMax;
        [SerializeField] bool preventDestructionByEnemy;

        /// <summary>
        /// Hits arriving less than 0.12 s of game time after the last accepted hit are ignored.
        /// </summary>
        const float RecoveryDelay = 0.12f;

        List<SpriteRenderer> spritesCut;
        SpriteRenderer[] allSprites;
        Tween tweenDelayGrowBack;
        Collider2D[] colliders;

        float hpCurr;
        float lastDamagedTime;

        protected override void Awake() {
                base.Awake();
                allSprites = GetComponentsInChildren<SpriteRenderer>();
                spritesCut = gameObject.GetComponentsNamed<SpriteRenderer>("SpriteCut");
                colliders = GetComponentsInChildren<Collider2D>();
                // The subscription is to a static event, so OnDestroy unsubscribes to stop calls
                // reaching a destroyed plant.
                Player.Restored += Restore;
        }

        protected override void OnDestroy() {
                base.OnDestroy();
                Player.Restored -= Restore;
        }

        void OnTriggerEnter2D(Collider2D collider) {
                if (destroyedOnTouch && collider.CompareTag("Player")) GetDestroyed();
        }

        public override void GetDamaged(float damage, string damagerTag = "", Vector2 contact = default, bool triggerFx = true, bool byPassModuleCheck = false) {
                // Rejected hits do not refresh the timer; only accepted hits move lastDamagedTime.
                if (Time.time - lastDamagedTime < RecoveryDelay) return;
                lastDamagedTime = Time.time;
                hpCurr -= damage;
                if (hpCurr <= 0) {
                        GetDestroyed();
                } else {
                        // A non-lethal hit punches the scale out to 1.1 by 0.9, then back to 1
                        // over 0.1 s.
                        transform.DOScaleX(1, 0.1f).From(1.1f, true);
                        transform.DOScaleY(1, 0.1f).From(0.9f, true);
                        PlayFx("Damaged");
                }
        }

        public override void CheckCollision(GameObject incomingGo, float damage, Vector2 contact, bool triggerFx = true) {
                var isPlayer = incomingGo.CompareTag("PlayerEmission");
                var isPlayerSuper = incomingGo.CompareTag("PlayerEmissionSuper");

                // With preventDestructionByEnemy set, only the two player emission tags can damage
                // the plant.
                if (preventDestructionByEnemy & (!isPlayer & !isPlayerSuper)) return;

                // Each collision deals 1 damage and ignores the damage argument. Super emissions
                // multiply it by DamageCoefSuperEmission.
                float coef = isPlayerSuper ? DamageCoefSuperEmission : 1;
                GetDamaged(1 * coef);
        }

        public override void GetDestroyed(string damagerTag = null) {
                // The flag is set before UpdateState so the sprite and collider swap reads the new
                // state.
                IsDestroyed = true;
                UpdateState();
                PlayFx("Destroyed");
                if (growBack) {
                        // Only the first renderer found is shrunk. Killing its tweens first stops
                        // a running hit punch or regrowth from overriding the 0.01 scale.
                        allSprites[0].transform.DOKill();
                        allSprites[0].transform.SetScale(0.01f);
                        // The call is stored so Restore can cancel the pending regrowth.
                        tweenDelayGrowBack = DOVirtual.DelayedCall(10, GrowBack);
                }

                if (dropEnergy) Player.Energy.Restore(0.3f);
        }

        void PlayFx(string eventType) {
                if (eventType == "Destroyed") {
                        Sounds.Play3D(sfxDestroyed, transform);
                        // The secondary sounds are optional and not positional; an empty name
                        // skips them.
                        if (sfxDestroyedBis != "") Sounds.Play(sfxDestroyedBis);
                } else {
                        Sounds.Play3D(sfxDamaged, transform);
                        if (sfxDamagedBis != "") Sounds.Play(sfxDamagedBis);
                }

                // The particle key joins the plant type and the event, so type X being destroyed
                // plays PlantXDestroyed.
                ParticleMaster.Play("Plant" + type + eventType, transform.position);
        }

        void GrowBack() {
                Restore();
                // Restore sets the scale to 1 first. From then animates from 0.01 back to 1 over 4
                // s with an overshoot.
                allSprites[0].transform.DOScale(0.01f, 4).From().SetEase(Ease.OutBack);
        }

        void Restore() {
                hpCurr = hpMax;
                // Cancelling the delayed call keeps a later GrowBack from replaying the regrowth
                // animation after an immediate restore.
                if (tweenDelayGrowBack != null) {
                        tweenDelayGrowBack.Kill();
                        tweenDelayGrowBack = null;
                }

                if (growBack) {
                        allSprites[0].transform.DOKill();
                        allSprites[0].transform.SetScale(1);
                }

                IsDestroyed = false;
                UpdateState();
        }

        void UpdateState() {
                // Cut sprites are set last. If they are also among allSprites, their final state
                // follows IsDestroyed.
                foreach (var col in colliders) col.enabled = !IsDestroyed;
                foreach (var sr in allSprites) sr.enabled = !IsDestroyed;
                foreach (var sr in spritesCut) sr.enabled = IsDestroyed;
        }

}
