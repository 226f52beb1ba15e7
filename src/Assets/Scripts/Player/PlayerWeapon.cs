/*
 * Fires the player's main gun, supershot, primordial, rage and burst bullets through emitter
 * groups set in the inspector. UpdateStats converts current PlayerStats into cached damage values,
 * BulletData settings and a firing interval, and enables only the emitter group matching the
 * bullet count, so the caches reflect stats only after it runs. MiniUpdate grows a shot timer each
 * frame, and Use fires once the timer reaches the interval scaled by the current mode, then resets
 * it. Normal and rage shots aim at a homing target found within a cone around the fire angle.
 */
#region

using UnityEngine;

#endregion

public class PlayerWeapon : MiniBehaviour
{
	#region Members (inspector)

	[SerializeField] Bullet bulletPrefab;
	[SerializeField] Bullet bulletPrefabSupershot;
	[SerializeField] Bullet bulletPrefabSupershotExtra;
	[SerializeField] Bullet bulletPrefabPrimordial;
	[SerializeField] Bullet bulletPrefabBurst;
	[SerializeField] Bullet bulletPrefabRage;
	/// <summary>
	/// mainGun is indexed by bullet count minus one; supershotExtra is indexed from 0 up to the
	/// supershot level minus one.
	/// </summary>
	[SerializeField] EmitterGroup[] mainGun;
	[SerializeField] EmitterGroup[] supershotExtra;
	[SerializeField] BulletEmitter[] burstEmitters;

	/// <summary>
	/// Extra radius added to bullet range when searching for homing targets, and the widest angle
	/// either side of the fire angle a target may sit at.
	/// </summary>
	[SerializeField] float mainBulletHomingRadiusBonus = 5f;
	[SerializeField] float mainBulletHomingMaxAngle = 16;

	#endregion

	#region Members

	/// <summary>
	/// Shot settings filled by UpdateStats and passed to emitters on every fire.
	/// </summary>
	BulletData bulletData = new BulletData();
	BulletData bulletBurstData = new BulletData();
	BulletData bulletSupershotData = new BulletData();
	BulletData bulletPrimordialData = new BulletData();

	#endregion

	// ---------------------------------------------------------------------------

	#region Functions

	public void UpdateStats()
	{
		// Interval between shots; FireRate 4 gives 0.25, compared against firerateCnt in Use.
		firerateDelay = 1f/PlayerStats.FireRate;
		bulletDmg = PlayerStats.BulletDamage;
		bulletData.Speed = PlayerStats.BulletSpeed;
		bulletData.Range = PlayerStats.FireRange;
		bulletData.Spread = 0;

		bulletSuperDmg = PlayerStats.BulletDamage;
		bulletSupershotData.Speed = PlayerStats.BulletSpeed;
		bulletSupershotData.Range = PlayerStats.FireRange*PlayerData.SupershotRangeMod;
		bulletSupershotData.Spread = 0;

		bulletPrimordialDmg = PlayerStats.BulletDamage*PlayerData.PrimordialDmgMod;
		bulletPrimordialData.Speed = PlayerStats.BulletSpeed;
		bulletPrimordialData.Range = PlayerStats.FireRange;
		bulletPrimordialData.Spread = 0;


		// Burst damage folds in bullet count and fire rate: damage 2, 3 bullets and rate 4 give 24
		// × BurstDmgMod.
		bulletBurstDmg = PlayerStats.BulletDamage*PlayerStats.BulletNumber*PlayerStats.FireRate*PlayerData.BurstDmgMod;
		bulletBurstData.Speed = PlayerData.BurstBulletSpeed;
		bulletBurstData.Range = PlayerData.BurstRange;
		bulletBurstData.Spread = 0;

		// Only the group at BulletNumber - 1 stays active; with 3 bullets group 2 is on and groups
		// 0 and 1 are off.
		for (var i = 0; i < mainGun.Length; i++)
			foreach (BulletEmitter em in mainGun[i].Emitters)
				em.gameObject.SetActive(i == PlayerStats.BulletNumber - 1);

		Restore();
	}
    
    public void Restore()
    {
    }

	#endregion

	public void UseBurst()
	{
		foreach (BulletEmitter em in burstEmitters)
			em.Fire(bulletPrefabBurst, bulletBurstData, false, 0, 1, -1, bulletBurstDmg, 1, false, true);
	}

	// ---------------------------------------------------------------------------

	// Called by PlayerWeaponControl

	#region Functions

	public void Use(float fireAngle)
	{
		// IsSupershot still holds the previous shot's result here, so this shot's wait uses the
		// last shot's mode; the supershot modifier takes precedence over primordial.
		float firerate = IsSupershot ? PlayerData.SupershotFirerateMod :
		    PlayerHelper.PrimordialMode ? PlayerData.PrimordialFirerateMod : 1;
		firerate *= Player.Powers.InSlowMo ? PlayerStatsDerived.SlowFirerateMod: 1;

		if (firerateCnt >= firerateDelay*firerate)
		{
			// Reset to 0 rather than reduced by the interval, so time left over from a late frame
			// is dropped.
			firerateCnt = 0;
			if (WorldState.TryFlag("FirstBulletShot"))
				SteamIntegration.UnlockAchievement(Achievements.UseGun);

			IsSupershot = false;
			if (!PlayerEnergy.RanOutSupershoting && PlayerInputs.HoldSupershot)
			{
				// && short-circuits: energy is spent only when the skill is unlocked, and a failed
				// TryUse leaves this as a normal shot.
				IsSupershot = PlayerState.Skills[Skill.Supershot] &&
					              Player.Energy.TryUse(PlayerData.EnergyCostPerBurst, Skill.Supershot);
				if (IsSupershot)
					Player.View.Supershot();
			}

			if (IsSupershot && PlayerStats.Supershot != 0)
			{
				// Fires extra groups 0 through Supershot - 1; Supershot 2 uses groups 0 and 1, so
				// supershotExtra needs at least that many entries.
				for (var i = 0; i <= PlayerStats.Supershot - 1; i++)
				{
					foreach (BulletEmitter em in supershotExtra[i].Emitters)
						em.Fire(bulletPrefabSupershotExtra, bulletSupershotData, false, 0, 1, fireAngle, bulletSuperDmg, 1, true, true);
				}
			}

			// Primordial shots use group 0 whatever the bullet count, except when this shot is a
			// supershot.
			int gunIndex = (PlayerHelper.PrimordialMode && !IsSupershot) ? 0 : PlayerStats.BulletNumber - 1;
			foreach (BulletEmitter em in mainGun[gunIndex].Emitters)
			{
				if (IsSupershot)
					em.Fire(bulletPrefabSupershotExtra, bulletSupershotData, false, 0, 1, fireAngle, bulletSuperDmg, 1, true, true);
				else if (PlayerHelper.PrimordialMode)
					em.Fire(bulletPrefabPrimordial, bulletPrimordialData, false, 0, 1, fireAngle, bulletPrimordialDmg, 1, false, true);
				else if (PlayerHelper.RageMode)
				{
					Enemy homingTarget = FindMainHomingTarget(fireAngle);
					// Rage reuses the normal bulletData and only scales damage by RageDmgMod.
					em.Fire(bulletPrefabRage, bulletData, false, 0, 1, fireAngle, bulletDmg*PlayerData.RageDmgMod, 1, false, false, homingTarget);
					Player.View.ModuleRageShoot();
				}
				else
				{
					Enemy homingTarget = FindMainHomingTarget(fireAngle);
					em.Fire(bulletPrefab, bulletData, false, 0, 1, fireAngle, bulletDmg, 1, false, false, homingTarget);
				}
			}
		}
	}

    Enemy FindMainHomingTarget(float fireAngle)
    {
	    Enemy closestEnnemy = null;
        // Search radius is bullet range plus the bonus; the integer argument is a layer mask
        // limiting which colliders are returned.
        var targets =
	        Physics2D.OverlapCircleAll(transform.position, bulletData.Range + mainBulletHomingRadiusBonus, 12288);

		// Starting threshold: a target whose squared distance is 1000 or more, about 31.6 units
		// away, is never chosen.
		float smallestSqrRange = 1000;
		foreach (Collider2D target in targets)
		{
			// Accepts only colliders tagged Enemy, Boss or CrystalEmptyBoss whose direction lies
			// within mainBulletHomingMaxAngle of fireAngle on either side.
			if ((target.CompareTag("Enemy") || target.CompareTag("Boss") || target.CompareTag("CrystalEmptyBoss"))
			    && !(Mathf.Abs(Maths.ClampAngle(fireAngle - Maths.VectorToAngle(target.transform.position - transform.position))) > mainBulletHomingMaxAngle)) 
			{
				float sqrRange = ((Vector2)(target.transform.position - transform.position)).sqrMagnitude;
				if (sqrRange < smallestSqrRange)
				{
					smallestSqrRange = sqrRange;
					// The collider may sit on a child object, so Enemy is looked up through its
					// parents, and the result can be null.
					closestEnnemy = target.GetComponentInParent<Enemy>();
				}
			}
		}

	    // Null when no collider qualifies.
	    return closestEnnemy;
    }

    /// <summary>
    /// True only when the most recent shot fired by Use was a supershot.
    /// </summary>
    public bool IsSupershot { get; private set; }

    #endregion

    #region Mono

    protected override void MiniUpdate()
	{
		// Counts up between shots; Use compares it with the scaled interval and resets it after
		// firing.
		firerateCnt += SGTime.DeltaTime;
	}

	#endregion

	// ---------------------------------------------------------------------------

	#region Private

    float firerateCnt, firerateDelay;
	/// <summary>
	/// Per-mode damage values cached by UpdateStats.
	/// </summary>
	float bulletDmg, bulletSuperDmg, bulletPrimordialDmg, bulletBurstDmg;
	#endregion
}
