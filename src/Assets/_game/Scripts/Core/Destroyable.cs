/*
 * Tracks hit points for any damageable object, from enemies to the player ship. It filters
 * incoming hits by tag and runs them through module procs, critical and stun rolls, defense and
 * bullet modifiers. It then fires events and effects, and destroys the object when HP reaches
 * zero. Permanent objects save their destroyed flag in WorldState under the GameObject name and
 * read it back on state load. Self-restoring objects refill and reactivate on state load and on
 * player restore. An optional recovery Timer briefly ignores collision hits after each non-lethal
 * hit.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;
using DG.Tweening;
using System.Collections.Generic;

public class Destroyable : BaseDestroyable
{
	/// <summary>
	/// Serialized starting maximum; SetHpMax overwrites it at runtime.
	/// </summary>
	[SerializeField] private int hpMax;
	[SerializeField] private bool SelfRestore;
	[SerializeField] private bool deactivateOnDestroy = true;
	[SerializeField] private string[] getHitBy;
	[SerializeField] private float recoveryDuration;
	[SerializeField] private bool clampDamage;
	[SerializeField] private bool permanent;
	[SerializeField] private bool invincible;
	[SerializeField] private bool muteDefaultDamaged;
	[SerializeField] private bool muteDefaultDestroyed;
	[SerializeField] private bool hideDefaultDamaged;
	[SerializeField] private bool hideDefaultDestroyed;
	[SerializeField] private bool playSecretOnDeath;
	[SerializeField] private bool showMiniParticle = true;
	[SerializeField] private int extraMiniParticleAmount;
	[SerializeField] private string extraDamagedSfx;
	[SerializeField] private string extraDestroyedSfx;
	[SerializeField] private string extraDamagedParticle;
	[SerializeField] private string extraDestroyedParticle;
	[SerializeField] private GameObject targetToDeactivateOnDestroy;
	[SerializeField] public List<SpriteRenderer> SpritesToColor;

	[SerializeField] private UnlockerTorch linkedTorch;
	[SerializeField] private ParticleSystem particleActivate;
	[SerializeField] private string sfxActivate;
	[SerializeField] private string achievementLinked;
	/// <summary>
	/// Created only when recoveryDuration is above 0; while it runs, CheckCollision ignores every
	/// hit.
	/// </summary>
	private Timer recovery;
	private IPoolable poolable;
	private ISizable sizable;
	private Enemy enemy;
	private bool isPlayer;

	public event HpChangedHandler HpChanged;
	public event Action Damaged;
	public event Action Destroyed;
	public event Action DestroyedEnd;
	public event Action StateLoaded;

	public delegate void HpChangedHandler(float damage, bool restored);

	/// <summary>
	/// Looks for the Enemy on this object only, while Awake searches parents. It returns 0 when
	/// there is none.
	/// </summary>
	private int PreviewEnemyHp
	{
		get
		{
			Enemy enemy = GetComponent<Enemy>();
			if (enemy != null)
			{
				return EnemyData.GetHp(hpMax, enemy.Level, enemy.Size);
			}
			return 0;
		}
	}

	private string[] tags
	{
		get { return IdsHelper.AllTags; }
	}

	public string ExtraDamagedSfx => extraDamagedSfx;

	public string ExtraDestroyedSfx => extraDestroyedSfx;
	public int ExtraMiniParticleAmount => extraMiniParticleAmount;
	public string ExtraDamagedParticle => extraDamagedParticle;
	public string ExtraDestroyedParticle => extraDestroyedParticle;
	public bool HideDefaultDamaged => hideDefaultDamaged;
	public bool HideDefaultDestroyed => hideDefaultDestroyed;
	public bool MuteDefaultDamaged => muteDefaultDamaged;
	public bool MuteDefaultDestroyed => muteDefaultDestroyed;
	public float RecoveryDuration => recoveryDuration;
	public bool Recovering => recovery != null && recovery.Running;
	public bool Permanent
	{
		get { return permanent; }
		set { permanent = value; }
	}
	public bool Invincible
	{
		get { return invincible; }
		set { invincible = value; }
	}
	public float HpCurr { get; private set; }

	public int HpMax
	{
		get { return hpMax; }
	}

	public float HpRatio
	{
		// For example, HpCurr 3 with hpMax 4 gives 0.75.
		get { return HpCurr / hpMax; }
	}

	public List<SpriteRenderer> SpritesToFlash { get; private set; }
	/// <summary>
	/// Multiplies non-clamped damage in GetDamaged; Awake resets it to 1.
	/// </summary>
	public float DefenseMod { get; set; }

	protected override void Awake()
	{
		base.Awake();

		DefenseMod = 1;
		enemy = GetComponentInParent<Enemy>();
		isPlayer = GetComponent<Player>() != null;

		if (targetToDeactivateOnDestroy == null)
		{
			// Falling back to this object guarantees the deactivate and reactivate paths always
			// have a target.
			targetToDeactivateOnDestroy = gameObject;
		}

		poolable = GetComponent<IPoolable>();
		sizable = GetComponent<ISizable>();

		if (sizable == null)
		{
			sizable = GetComponentInParent<ISizable>();
		}

		// add flashable list
		SpritesToFlash = new List<SpriteRenderer>();

		// The true argument includes inactive children, so sprites hidden at Awake can still be
		// flashed later.
		var renders = GetComponentsInChildren<SpriteRenderer>(true);

		for (int i = 0; i < renders.Length; i++)
		{
			SpriteRenderer sp = renders[i];

			if (sp.material.HasProperty("_FlashIntensity"))
			{
				// A sprite is flashable only if its material exposes _FlashIntensity and either
				// lacks _DontFlash or has it at 0.
				if (!sp.material.HasProperty("_DontFlash") || sp.material.GetInt("_DontFlash") == 0)
				{
					SpritesToFlash.Add(sp);
				}
			}
		}

		if (recoveryDuration > 0)
		{
			recovery = gameObject.AddComponent<Timer>();
			recovery.Set(recoveryDuration, 1, false);
		}
	}

	protected override void OnGameStateLoaded()
	{
		// This must run before WorldState is read below, so a destroyed flag cleared here makes
		// the object load as alive.
		RestoreWorldStateIfTargetLocked();

		// HP is refilled on every state load, even for permanent objects that stay destroyed.
		SetHpMax(HpMax, true);

		if (Permanent)
		{
			IsDestroyed = WorldState.Get(name);

			if (deactivateOnDestroy)
			{
				targetToDeactivateOnDestroy.SetActive(!IsDestroyed);
			}
		}
		else if (SelfRestore)
		{
			Restore();
		}

		StateLoaded?.Invoke();
	}

	protected override void OnPlayerRestored()
	{
		if (SelfRestore && !Permanent)
		{
			Restore();
		}
	}

	private void RestoreWorldStateIfTargetLocked()
	{
		if (!WorldState.Get(name))
		{
			return;
		}

		// restore world state if target enemy is locked
		if (enemy != null && enemy.Target != null && !enemy.Target.Unlocked)
		{
			Debug.Log("RestoreWorldStateIfTargetLocked: Restore " + enemy.name + " because " + enemy.Target.name + " was not unlocked");

			// Clearing the saved flag lets OnGameStateLoaded reactivate an enemy whose target is
			// still locked. The same happens at 299 for an object whose linked torch is not yet
			// activated.
			WorldState.Set(name, false);
		}

		// restore world state if linked torch is locked
		if (linkedTorch != null && !linkedTorch.Activated)
		{
			Debug.Log("RestoreWorldStateIfTargetLocked: Restore " + name + " because " + linkedTorch.name + " was not activated");

			WorldState.Set(name, false);
		}
	}

	public override void CheckCollision(GameObject incomingGo, float damage, Vector2 contact, bool triggerFx = true)
	{
		if (IsDestroyed)
		{
			return;
		}

		// Each listed tag that matches the incoming object triggers its own GetDamaged call.
		for (int i = 0; i < getHitBy.Length; i++)
		{
			string tag = getHitBy[i];

			if (incomingGo.CompareTag(tag) && !Recovering)
			{
				GetDamaged(damage, tag, contact, triggerFx);
			}
		}
	}

	public override void GetDamaged(float damage, string damagerTag = "", Vector2 contact = default(Vector2), bool triggerFx = true, bool byPassModuleCheck = false)
	{
		// Zero damage and invincibility return before any event, effect or timer.
		if (damage == 0 || invincible)
		{
			return;
		}

		// byPassModuleCheck skips both player module checks below.
		if (isPlayer && !byPassModuleCheck)
		{
			// Shield module proc
			if (PlayerState.Modules[Modules.HearthCrystal] && Maths.Rand <= PlayerData.HeartCrystalChance)
			{
				// A Heart Crystal proc cancels the whole hit. The recovery window, Damaged and the
				// flash still happen, but HP and HpChanged do not change.
				if (recovery)
				{
					recovery.StartCount(0);
				}

				Damaged?.Invoke();
				Fx.FlashShip(this, recoveryDuration, true);
				Player.Emote.Play(Emotes.Ok, 0, false);
				Player.View.ModuleHeartCrystalProc();
				return;
			}

			// sword module proc
			if (PlayerHelper.HasModule(Modules.Retaliation) && HpCurr - damage > 0)
			{
				Player.Weapon.UseBurst();
			}
		}

		bool isBlueBullet = damagerTag == "PlayerEmission";
		bool isRedBullet = damagerTag == "PlayerEmissionSuper";
		bool isPlayerBullet = isBlueBullet || isRedBullet;
		// Criticals apply only to enemies hit by player bullets. Maths.Rand * 100 is compared with
		// CriticChance.
		bool isCritic = enemy != null && isPlayerBullet && Maths.Rand * 100 <= PlayerStats.CriticChance;

		// stun
		if (isPlayerBullet && Maths.Rand * 100 <= PlayerStatsDerived.StunChance)
		{
			// Player bullets roll for stun on every hit, but only an enemy can be stunned.
			if (enemy != null)
			{
				enemy.Status.StunStart(PlayerData.BlueBulletStunDuration);
			}
		}

		// apply damage
		damage = clampDamage ? 1 : damage * DefenseMod * (isCritic ? PlayerData.CriticModifier : 1);
		// clampDamage turns every hit into 1, yet a red bullet still scales that 1. For example, 2
		// damage with DefenseMod 0.5 and no critical gives 1, then times DamageCoefSuperEmission
		// for a red bullet.
		damage *= isRedBullet ? DamageCoefSuperEmission : 1;
		HpCurr -= damage;
		// HP never goes below 0, so HpRatio stays between 0 and 1 after damage.
		HpCurr = Maths.LimitMin(HpCurr, 0);

		Damaged?.Invoke();
		// Listeners receive the final modified damage, not the value passed in.
		HpChanged?.Invoke(damage, false);

		// damage happened
		if (triggerFx)
		{
			Fx.GetDamaged(this, damagerTag, isCritic, recoveryDuration, sizable, contact, showMiniParticle);
		}

		// A lethal hit skips the recovery timer; a surviving hit restarts it.
		if (HpCurr <= 0)
		{
			GetDestroyed(damagerTag);
		}
		else if (recovery)
		{
			recovery.StartCount(0);
		}
	}

	public override void GetDestroyed(string damagerTag = null)
	{
		// The achievement check comes before the invincible test, so it also runs for objects that
		// refuse to be destroyed.
		if (achievementLinked != "")
		{
			SteamIntegration.CheckDestroyableDestroyed(achievementLinked);
		}

		if (invincible)
		{
			return;
		}

		if (playSecretOnDeath)
		{
			Sounds.Play(Sfx.Secret, 1 , null, 0.4f);
		}

		IsDestroyed = true;

		// The destroyed flag is saved only for permanent objects, and only while
		// GameManager.SaveEncounters is set.
		if (Permanent && GameManager.SaveEncounters)
		{
			WorldState.Set(name, true);
		}

		HpCurr = 0;
		Destroyed?.Invoke();
		Fx.GetDestroyed(this, sizable, damagerTag, showMiniParticle);

		if (linkedTorch != null)
		{
			if (particleActivate != null)
			{
				particleActivate.Play();
			}

			if (sfxActivate != null)
			{
				Sounds.Play(sfxActivate);
			}

			// The player is switched off, and after a one-second DOTween delay the camera travels
			// to the torch and lights it.
			Player.Instance.SetActive(false, false);
			DOVirtual.DelayedCall(1, TravelToLinkedTorch);
		}

		if (deactivateOnDestroy)
		{
			// Pooled objects are recycled instead, so targetToDeactivateOnDestroy is not used for
			// them.
			if (poolable != null)
			{
				poolable.Recycle();
			}
			else
			{
				targetToDeactivateOnDestroy.SetActive(false);
			}
		}

		// Destroyed fires before effects and deactivation; DestroyedEnd fires after them.
		DestroyedEnd?.Invoke();
	}

	public void Restore(bool forceRestore = false, bool preventReactivation = false)
	{
		if (recovery)
		{
			recovery.Stop();
		}

		// HP and HpChanged are refreshed even for permanent objects that stay destroyed.
		SetHpMax(HpMax);

		// Permanent objects keep their destroyed state unless forceRestore is true.
		// preventReactivation revives the object logically but leaves its GameObject inactive.
		if (!Permanent || forceRestore)
		{
			if (deactivateOnDestroy && !preventReactivation)
			{
				targetToDeactivateOnDestroy.SetActive(true);
			}

			IsDestroyed = false;
		}
	}

	public void RestorePartially(int amount = 1)
	{
		if (HpCurr < hpMax)
		{
			// For example, HpCurr 3, hpMax 4 and amount 2 give 4.
			HpCurr = Mathf.Min(HpCurr + amount, hpMax);
			HpChanged?.Invoke(0, true);
		}
	}

	public void RestoreMissingHp()
	{
		// This sets HpCurr to HpMax and reports it as a restore with zero damage.
		HpCurr += HpMax - HpCurr;
		HpChanged?.Invoke(0, true);
	}

	public void SetHpMax(int max, bool setHpCur = true)
	{
		// If setHpCur is false, the current HP is left as is and can exceed the new maximum.
		hpMax = max;

		if (setHpCur)
		{
			HpCurr = hpMax;
		}

		HpChanged?.Invoke(0, false);
	}

	private void TravelToLinkedTorch()
	{
		CameraManager.Instance.Traveling(linkedTorch.transform.position, FxData.Traveling.LiteLinkedTorch, linkedTorch.Lite);
	}
}
