/*
 * A pooled explosion works in two phases. For its first PlayerData.BombColliderDuration of in-game
 * time, it runs one pass that damages enemies in its circle and one pass that destroys
 * bomb-destroyable decorations. It also clears non-one-shot enemy bullets inside the radius every
 * frame of that window. After the window it waits for the main particle system to finish, then
 * Recycle deactivates it and raises Recycled. Before reuse, ResetItem zeroes the lifespan and
 * clears the particles, and Fire resets the per-shot flags, so both are needed before another use.
 */
using System.Linq;
using UnityEngine;

public class Bomb : MonoBehaviour, IPoolable {
    [SerializeField]
    private LayerMask enemyLayerMask;
    [SerializeField]
    private LayerMask decorationLayerMask;
    [SerializeField]
    private ParticleSystem particleMain;
    [SerializeField]
    private ParticleSystem particleStun;
    
    public event IPoolable.ItemRecycled Recycled;

    Transform IPoolable.transform => transform;
    GameObject IPoolable.gameObject => gameObject;

    private float lifespan;
    private CircleCollider2D collCircle;
    /// <summary>
    /// These flags keep each overlap pass to once per Fire instead of once per frame.
    /// </summary>
    private bool enemiesDamaged, decorationDamaged;

    private bool isLevelUp;

    private void Awake() {
        collCircle = GetComponent<CircleCollider2D>();
    }

    public IPoolable ResetItem() {
        particleMain.Stop();
        particleMain.Clear();
        particleStun.Stop();
        particleStun.Clear();
        gameObject.SetActive(true);
        lifespan = 0;
        
        return this;
    }

    public void Fire(Vector2 pos, bool withParticle = true, bool isLevelUp = false) {
        this.isLevelUp = isLevelUp;
        transform.position = pos;
        collCircle.enabled = false;

        if (withParticle) {
            particleMain.Play();
            if (PlayerState.Modules[Modules.IdolBomb]) {
                particleStun.Play();
            }
        }
        
        enabled = true;
        decorationDamaged = false;
        enemiesDamaged = false;
    }

    public void Recycle() {
        enabled = collCircle.enabled = false;
        gameObject.SetActive(false);
        Recycled?.Invoke(this);
    }

    /// <summary>
    /// This buffer is shared by both casts, and hits beyond its 50 slots are not reported.
    /// </summary>
    private RaycastHit2D[] raycastHit = new RaycastHit2D[50];
    
    private void Update() {
        // Lifespan does not advance while outside the game state, so the damage window is not used
        // up then.
        if (!GameManager.InGame) return;

        lifespan += SGTime.DeltaTime;
        if (lifespan < PlayerData.BombColliderDuration) {
            if (!enemiesDamaged) {
                enemiesDamaged = true;

                // A zero direction and zero distance turn the cast into an overlap test of the
                // circle at the bomb's position, using the collider's radius.
                var cast = Physics2D.CircleCastNonAlloc(transform.position, collCircle.radius, Vector2.zero, raycastHit, 0, enemyLayerMask);
                for (int i = 0; i < Mathf.Min(raycastHit.Length, cast); i++) {
                    var destroyable = raycastHit[i].collider.GetComponentInParent<BaseDestroyable>();
                    var enemy = raycastHit[i].collider.GetComponentInParent<Enemy>();
                    // Stun needs the IdolBomb module and is never applied by a level-up bomb,
                    // while damage below applies in both cases.
                    if (!isLevelUp && enemy != null && PlayerState.Modules[Modules.IdolBomb]) {
                        enemy.Status.StunStart(PlayerData.BombStunDuration);
                    }
                    
                    if (destroyable != null) {
                        destroyable.GetDamaged(PlayerStatsDerived.BombPower);
                    }
                }
            }
            
            if (!decorationDamaged) {
                decorationDamaged = true;

                var cast = Physics2D.CircleCastNonAlloc(transform.position, collCircle.radius, Vector2.zero, raycastHit, 0, decorationLayerMask);
                for (int i = 0; i < Mathf.Min(raycastHit.Length, cast); i++) {
                    var destroyable = raycastHit[i].collider.GetComponentInParent<BaseDestroyable>();
                    
                    // Only decorations flagged as bomb-destroyable are removed, and all others in
                    // range are left untouched.
                    if (destroyable != null && destroyable.DestroyableByBomb) {
                        destroyable.GetDestroyed(null);
                    }
                }
                
            }
            // The collider is off from Fire until the first frame of the window, and Recycle turns
            // it off again.
            collCircle.enabled = true;
            
            var pos = transform.position;
            // This compares squared distance with the squared radius, which avoids a square root.
            // With radius 2, r2 is 4, and a bullet offset by (1, 1.5) has sqrMagnitude 3.25, so it
            // is destroyed.
            var r2 = Mathf.Pow(collCircle.radius, 2);
            foreach (var bulletType in EnemyData.BulletTypes) {
                // Looping over a copy keeps the loop valid if destroying a bullet changes the
                // Active collection.
                foreach (Bullet bullet in EmissionPools.BulletPools[bulletType].Active.ToList()) {
                    var delta = pos - bullet.transform.position;
                    if (delta.sqrMagnitude < r2) {
                        if (!bullet.IsOneShot) {
                            bullet.GetDestroyed();
                        }
                    }
                }
            }
            
            
        }
        else {
            // When Fire was called with withParticle false, the main system never plays, so the
            // bomb recycles on the first frame after the window.
            if (!particleMain.IsAlive()) {
                Recycle();
            }
        }
    }
}
