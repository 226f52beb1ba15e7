/*
 * Shows an aiming laser only while the parent AI weapon is activated and its emitter holds a
 * loaded bullet, and grows it with the load ratio.
 */
using UnityEngine;

public class AimingLaser : MonoBehaviour
{
    AIWeapon weapon;
    BulletEmitter emitter;

    // For Laser
    LineRenderer line;
    float baseWidth;
    Vector3 laserLength;

    void Awake()
    {
        line = GetComponent<LineRenderer>();
        emitter = GetComponentInParent<BulletEmitter>();
        weapon = GetComponentInParent<AIWeapon>();
        baseWidth = line.startWidth;
        // The second point is read once and used as the full-length end at load ratio 1.
        laserLength = line.GetPosition(1);
    }
    void Update()
    {
        // Aiming Laser
        line.enabled = (weapon.Activated && emitter.LoadedBullet != null);
        if (line.enabled)
        {
            // At LoadRatio 0.5 the laser is half as wide, half as long and its start colour half
            // opaque.
            line.startColor = line.startColor.SetAlpha(emitter.LoadRatio);
            line.startWidth = baseWidth * emitter.LoadRatio;
            line.SetPosition(1, laserLength * emitter.LoadRatio);
        }
    }
}
