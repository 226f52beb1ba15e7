/*
 * Times a stun on a ship or enemy. StunStart begins it, and MiniUpdate adds scaled delta time
 * until the stored duration passes. At that point it ends the stun and resumes an enemy's pattern
 * and AI weapon.
 */
using UnityEngine;

public class StatusManager : MiniBehaviour
{
    private ShipBehaviour ship;
    private Enemy enemy;

    private float stunCnt;
    private float duration;
    private bool isEnemy;

    public bool Stunned { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        ship = GetComponent<ShipBehaviour>();
        enemy = GetComponent<Enemy>();
        // Cached once so MiniUpdate knows whether there are enemy components to resume.
        isEnemy = enemy != null;
    }
    protected override void MiniUpdate()
    {
        if (Stunned)
        {
            stunCnt += SGTime.DeltaTime;
            if (stunCnt >= duration)
            {
                StunStop();
                if (isEnemy)
                {
                    if (enemy.PatternManager) enemy.PatternManager.Resume();
                    if (enemy.AIWeapon)
                        enemy.AIWeapon.Resume();
                }
            }
        }
    }

    /// <summary>
    /// Resumes no enemy behaviour; only the timed expiry in MiniUpdate does that.
    /// </summary>
    public void StunStop()
    {
        Stunned = false;
        if (ship != null && ship.ParticleStun != null)
            ship.ParticleStun.Stop();
    }
    public void StunStart(float duration)
    {
        // Stored before the resistance check, so a resisted stun still overwrites duration even
        // though Stunned is not set.
        this.duration = duration;

        if (ship.StatusData.ResistStun)
            return;

        EnemyFx.GetStun(enemy, duration);

        Stunned = true;
        // Restarting the counter means a new stun during an active one lasts its full new
        // duration.
        stunCnt = 0;
    }

    public void Restore()
    {
        StunStop();
    }
}
