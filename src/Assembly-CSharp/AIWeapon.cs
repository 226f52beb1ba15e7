/*
 * Fires bullets from a set of child BulletEmitters over one pattern step. StartAction picks the
 * emitters (the listed groups or all of them, minus inactive ones and a random blocked subset),
 * spreads Quantity shots evenly over StepDuration and preloads the first bullets. Update fires a
 * volley each time the schedule is due and preloads the next. After the last shot the step
 * restarts when Infinite, otherwise it stops.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class AIWeapon : MonoBehaviour, IPatternable
{
	private BulletEmitter[] allEmitters;
	private Dictionary<WeaponGroup, BulletEmitter[]> emittersByGroup;
	private List<BulletEmitter> currEmitters = new List<BulletEmitter>();

	private AIRotable rotable;
	private Enemy enemy;
	private List<int> blockedIndex;

	private float nextBulletTime;
	private float interval;

	private float actionEndTime;
	private int nbShots;
	private int bulletIndex;

	private bool aiming;

	public AIWeaponData Data { get; set; }
	public bool Activated { get; set; }

	/// <summary>
	/// Share of the current frame left after the due time: with DeltaTime 0.02 and the shot due
	/// 0.005 ago, it is (0.02 - 0.005) / 0.02 = 0.75.
	/// </summary>
	private float frameRatio
	{
		get { return (SGTime.DeltaTime - (Time.time - nextBulletTime)) / SGTime.DeltaTime; }
	}
	private bool shouldNotUpdate
	{
		get { return !GameManager.InGame || !Activated || SGTime.Scale == 0 || enemy.Status.Stunned; }
	}

	private void Awake()
	{
		enemy = GetComponentInParent<Enemy>();

		// The rotable is looked up on this object first, then on children, then on parents.
		rotable = GetComponent<AIRotable>();

		if (!rotable)
			rotable = GetComponentInChildren<AIRotable>();

		if (!rotable)
			rotable = transform.GetComponentInParent<AIRotable>();

		allEmitters = GetComponentsInChildren<BulletEmitter>();

		emittersByGroup = new Dictionary<WeaponGroup, BulletEmitter[]>();
		foreach (WeaponGroup group in EnumHelper.ToArray<WeaponGroup>())
		{
			// Groups come from children named "Group" plus the enum name; a group listed in
			// WeaponGroups with no such child makes the dictionary lookup in StartAction throw.
			Transform groupRoot = gameObject.GetComponentNamed<Transform>("Group" + group.ToString());
			if (groupRoot != null)
				emittersByGroup.Add(group, groupRoot.GetComponentsInChildren<BulletEmitter>());
		}
	}
	public void Initialize()
	{
	}
	public void StartAction(float properStartTime)
	{
		bulletIndex = 0;
		actionEndTime = properStartTime + Data.StepDuration;

		aiming = (rotable != null && rotable.Data != null && rotable.Data.RotateMode == RotateMode.Aiming) || Data.BulletData.ForceAim;

		if (rotable)
			rotable.Anticipation = Data.Anticipation;

		// Example: StepDuration 2 and Quantity 4 give an interval of 0.5, with shots at start +
		// 0.5, 1, 1.5 and 2, the last equal to actionEndTime.
		interval = Data.StepDuration / Data.Quantity;
		nextBulletTime = properStartTime + interval;
		Activated = true;

		nbShots = 0;

		// Unloads every emitter, not only the current set, so bullets preloaded by a previous step
		// that used other groups are cleared.
		UnloadAllEmiters();
		currEmitters.Clear();

		if(Data.WeaponGroups.Length > 0)
		{
			foreach (WeaponGroup groupName in Data.WeaponGroups)
				foreach (BulletEmitter emitter in emittersByGroup[groupName])
					currEmitters.Add(emitter);
		}
		else
			currEmitters = allEmitters.ToList();

		//Remove emitters that are not active yet
		foreach (BulletEmitter currEmitter in currEmitters.ToList().Where(ce => !ce.gameObject.activeInHierarchy))
			currEmitters.Remove(currEmitter);

		//BlockEmitters
		RandomizeBlockedEmitters();

		//Load emitters
		foreach (BulletEmitter currEmitter in currEmitters)
			if(!blockedIndex.Contains(currEmitters.IndexOf(currEmitter)))
				currEmitter.Load(GetBulletPrefab(), interval); //Load bullets ahead of time (ready for the next tick)

	}

	public void StopAction()
	{
		UnloadAllEmiters();
		Activated = false;
	}
	private void Update()
	{
		if (shouldNotUpdate)
			return;

		//Emitters
		if (Time.time >= nextBulletTime)
		{
			nbShots++;

			int emitterIndex = -1;
			foreach (BulletEmitter emitter in currEmitters)
			{
				emitterIndex++;
				if (blockedIndex.Contains(currEmitters.IndexOf(emitter)))
					continue;

				emitter.Fire(GetBulletPrefab(), Data.BulletData, false, (Data.BulletData.MoveDelayed ? actionEndTime : 0), frameRatio, -1, -1, (Data.DontScaleSpeed ? 1 : GameSettings.EnemyBulletSpeedMod));

				//Load next round
				if (nbShots < Data.Quantity)
					emitter.Load(GetBulletPrefab(1), interval);
			}

			//BulletSize switch
			if (Data.SizeSelection)
			{
				bulletIndex++;
				if (bulletIndex > Data.BulletSizes.Length - 1)
					bulletIndex = 0;
			}

			nextBulletTime += interval;

			//Randomize blocked Emitters
			if (Data.RandEveryFire)
				RandomizeBlockedEmitters();
		}

		//StopAction
		if (nbShots >= Data.Quantity)
		{
			if (Data.Infinite)
				StartAction(Time.time);
			else
				StopAction();
		}
	}

	private void RandomizeBlockedEmitters()
	{
		blockedIndex = new List<int>();

		if (Data.NbBlockedEmission > 0)
		{
			System.Random random = new System.Random();
			blockedIndex = Enumerable.Range(0, currEmitters.Count).OrderBy(x => random.Next()).Take(Data.NbBlockedEmission).ToList();
		}
	}
	/// <summary>
	/// Pushes the next shot one interval from now, so time spent without updates does not cause an
	/// immediate shot.
	/// </summary>
	public void Resume()
	{
		nextBulletTime = Time.time + interval;
	}
	public void UnloadAllEmiters()
	{
		foreach (BulletEmitter emitter in allEmitters)
			emitter.Unload();
	}

	private Bullet GetBulletPrefab(int indexOffset = 0)
	{
		Size size = Data.BulletSize;

		if (Data.SizeSelection)
			switch (Data.BulletVariation)
			{
				case BulletVariation.Scripted:
					// Example: sizes [S, M, L], bulletIndex 2 and offset 1 give index 3, which
					// wraps to 0, matching where bulletIndex wraps for the next volley.
					int index = bulletIndex + indexOffset;
					if (index > Data.BulletSizes.Length - 1)
						index = 0;
					size = Data.BulletSizes[index];
					break;
				case BulletVariation.Random:
					// Each call picks independently, so a preloaded bullet and the one fired may
					// differ in size.
					size = Data.BulletSizes[UnityEngine.Random.Range(0, Data.BulletSizes.Length)];
					break;
			}

		return EnemyData.BulletPrefab(size, aiming, enemy.Tier, Data.OneShotBullet);
	}
}
