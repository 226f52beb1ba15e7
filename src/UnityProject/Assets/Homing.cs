/*
 * Steers a bullet toward an enemy. Launch either keeps a given target or, when searching, picks
 * the nearest Enemy, Boss or CrystalEmptyBoss collider that lies within the bullet's range plus 5
 * and within maxAngle of its heading. Update turns the bullet toward the target's hit collider
 * each frame. It drops the target once the target is inactive or, in search mode, once the target
 * leaves the radius or the cone.
 */
using UnityEngine;

public class Homing : MonoBehaviour
{
    const float ExtraRange = 5f;
    const int TargetLayers = 12288;

    [SerializeField] float power;
    [SerializeField] float maxAngle;

    Bullet bullet;
    Enemy currentTarget;
    /// <summary>
    /// The radius follows the bullet's current range data.
    /// </summary>
    float radius => bullet.Data.Range + ExtraRange;
    bool shouldSearch = true;

    void Awake()
    {
        bullet = GetComponentInParent<Bullet>();    
    }
    public void Restore()
    {
        currentTarget = null;
    }
    public void Launch(bool searchHoming, Enemy homingTarget)
    {
        shouldSearch = searchHoming;
        // A given target is kept in search mode unless a nearer candidate replaces it.
        currentTarget = homingTarget;
        if (shouldSearch)
        {
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, radius, TargetLayers);
            // Only candidates nearer than about 31.6 units, the square root of 1000, can be
            // picked.
            float minSqrDist = 1000f;
            foreach (Collider2D col in cols)
            {
                if (col.CompareTag("Enemy") || col.CompareTag("Boss") || col.CompareTag("CrystalEmptyBoss"))
                {
                    Vector2 delta = col.transform.position - bullet.transform.position;
                    if (Vector2.Angle(bullet.transform.right, delta) > maxAngle)
                        continue;
                    float sqrDist = delta.sqrMagnitude;
                    if (sqrDist < minSqrDist)
                    {
                        minSqrDist = sqrDist;
                        currentTarget = col.GetComponentInParent<Enemy>();
                    }
                }
            }
        }
    }
    Vector3 AngleToTarget(Transform target)
    {
        Vector2 direction = (target.transform.position - bullet.transform.position).normalized;
        return new Vector3(0f, 0f, Maths.VectorToAngle(direction));
    }
    void Update()
    {
        if (!GameManager.InGame)
            return;
        if (currentTarget != null)
        {
            Transform hitTransform = currentTarget.ColliderHit.transform;
            // power is a per-frame lerp fraction, so 0.1 turns the bullet a tenth of the remaining
            // angle each frame, whatever the frame time.
            bullet.transform.eulerAngles = new Vector3(0f, 0f, Mathf.LerpAngle(bullet.transform.eulerAngles.z, AngleToTarget(hitTransform).z, power));

            Vector2 delta = hitTransform.position - bullet.transform.position;
            float angle = Vector2.Angle(bullet.transform.right, delta);
            float dist = Vector2.Distance(transform.position, hitTransform.position);

            // A target passed in without search is followed until it goes inactive.
            if (!currentTarget.Active || (shouldSearch && (dist > radius || angle > maxAngle)))
                currentTarget = null;
        }
    }
}
