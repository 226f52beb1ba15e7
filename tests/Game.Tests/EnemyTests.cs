/*
 * Builds enemies, bosses and an arena with the scene helpers, gives each a pattern written as
 * short JSON snippets, runs frames, and checks positions, hit points, sounds in MasterAudio.Log
 * and world state. A snippet goes through Act, where a resolver reads and writes every instance
 * field, private ones too, with enums given by name. Fill then sets unset strings, arrays, lists
 * and plain classes to empty ones. Step wraps actions in a PatternStep, Pattern hands the steps to
 * an AIPatternManager, and Build attaches that manager before the enemy is activated and loaded.
 * Every test calls Prepare before it places the player and builds its enemies.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Xunit;
using static Scene;

// Jobs 15 (enemies and their AI patterns) and 16 (bosses and the arena).
public class EnemyTests : GameTest
{
	/// <summary>
	/// DeclaredOnly limits GetFields to the fields a type declares itself, so the walks up the base
	/// types in Fields and Fill see each inherited field once, private ones included, which
	/// GetFields on the derived type alone would not return.
	/// </summary>
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// pattern data as the inspector holds it (private fields too)
	class Fields : DefaultContractResolver
	{
		/// <summary>
		/// Collects the base type's fields first, then this type's, down from object; static fields
		/// are dropped and properties never come in, so a snippet can set fields only.
		/// </summary>
		protected override List<MemberInfo> GetSerializableMembers(Type t) =>
			(t.BaseType == null ? new List<MemberInfo>() : GetSerializableMembers(t.BaseType)).Concat(t.GetFields(All & ~BindingFlags.Static)).ToList();
		/// <summary>
		/// Readable and Writable are forced on for every member, so the serializer reads and sets
		/// private fields as well as public ones.
		/// </summary>
		protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s) { JsonProperty p = base.CreateProperty(m, s); p.Readable = p.Writable = true; return p; }
	}
	/// <summary>
	/// StringEnumConverter lets snippets give enum values by name, as moveMode:'Bounce' or
	/// targetType:'Player'.
	/// </summary>
	static readonly JsonSerializerSettings Json = new() { ContractResolver = new Fields(), Converters = { new StringEnumConverter() } };

	// Unity serializes the unset strings, arrays, lists and plain classes of pattern data as empty ones.
	static object Fill(object o, Type type, int depth)
	{
		for (Type t = type; t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All & ~BindingFlags.Static))
			{
				Type ft = f.FieldType;
				// Skips fields Unity would not serialize (neither public nor marked
				// SerializeField), fields already set by the JSON or an initializer, and readonly
				// ones; depth starts at 0 and grows by one for each nested class filled, so past
				// depth 3 nothing more is created and a class holding its own type cannot recurse
				// forever.
				if ((!f.IsPublic && !f.IsDefined(typeof(SerializeField))) || f.GetValue(o) != null || f.IsInitOnly || depth > 3) continue;
				// Strings become empty, arrays get length 0 of their element type, List<> gets a
				// new empty list, and other serializable classes with a parameterless constructor
				// are created and filled in turn; structs, UnityEngine.Object references and
				// classes without such a constructor stay as they are.
				if (ft == typeof(string)) f.SetValue(o, "");
				else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
				else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
				else if (ft.IsSerializable && ft.IsClass && !ft.IsSubclassOf(typeof(UnityEngine.Object)) && ft.GetConstructor(Type.EmptyTypes) != null)
					f.SetValue(o, Fill(Activator.CreateInstance(ft), ft, depth + 1));
			}
		return o;
	}

	/// <summary>
	/// Step(0.5f, a) gives a step of half a second that runs action a, with the duration wrapped in
	/// a FloatGrid4 and the actions as a list.
	/// </summary>
	static PatternStep Step(float duration, params AIPatternAction[] actions) =>
		Set((PatternStep)Fill(new PatternStep(), typeof(PatternStep), 0), "stepDuration", new FloatGrid4 { value = duration }, "actions", actions.ToList());
	static AIPatternAction Act(GameObject go, Type ai, string json)
	{
		// The component is looked up by the AI type, so a component of that type must already be
		// on the GameObject.
		AIPatternAction a = new AIPatternAction { component = (MonoBehaviour)go.GetComponent(ai) };
		// The data goes in the public field named after the type plus Data, e.g. AIWeapon fills
		// AIWeaponData; with no such field GetField gives null and SetValue throws.
		FieldInfo f = typeof(AIPatternAction).GetField(ai.Name + "Data");
		// Every apostrophe becomes a double quote, so snippets need no escapes but cannot hold an
		// apostrophe inside a value.
		f.SetValue(a, Fill(JsonConvert.DeserializeObject(json.Replace('\'', '"'), f.FieldType, Json), f.FieldType, 0));
		return a;
	}
	static AIPatternManager Pattern(GameObject go, params PatternStep[] steps) => Add<AIPatternManager>(go, "pattern", steps.ToList());

	// The player, awake, at the given place.
	static Player NewPlayer(Vector2 at)
	{
		Player p = BuildPlayer();
		p.transform.position = at;
		return p;
	}

	/// <summary>
	/// Every enemy plays EnemyHum when activated; Prepare registers that group and the first test
	/// finds it in the log.
	/// </summary>
	static T NewEnemy<T>(string name, params Type[] ais) where T : Enemy => Set(Enemy<T>(name, ais), "OnActivated", new List<string> { "EnemyHum" });
	static Enemy NewEnemy(string name, params Type[] ais) => NewEnemy<Enemy>(name, ais);

	// Wakes the enemy with its pattern, then loads the location and the state as GameManager does.
	static T Build<T>(T e, params PatternStep[] steps) where T : Enemy
	{
		// No steps means no AIPatternManager: the stun test runs an enemy without one, and the
		// boss gets its patterns through its phases instead.
		if (steps.Length > 0) Pattern(e.gameObject, steps);
		e.gameObject.SetActive(true);
		Loaded();
		return e;
	}

	// What the global scene holds for fights: Fx, post-processing, sounds and music, GameManager, camera, the bullet pools.
	static void Prepare()
	{
		GameManager.State = GameState.Game;
		GameSettings.Difficulty = 1;
		Scenes.Audio();
		// EnemyHum is the activation sound set by NewEnemy; StepA and StepB are what the
		// AIScriptable snippets play, and Played reads them back.
		MasterAudio.RegisterGroups(new[] { "EnemyHum", "StepA", "StepB" });
		GlobalFx(lie: true);
		PostProcess();
		Manager();
		Cam();
		Pools();
	}

	// The ship's gun (or the enemy's, with its bullet) fires the game's bullet at the target with the given damage (and range); it flies and hits.
	static void Shoot(Component target, float damage, Enemy from = null, float range = 20)
	{
		BulletEmitter gun = (from ?? (Component)Player.Instance).GetComponentInChildren<BulletEmitter>();
		// The implicit bool of UnityEngine.Object picks the bullet: an enemy's gun fires an enemy
		// bullet type, the ship's gun a player one.
		gun.Fire(from ? EnemyData.BulletTypes[0] : PlayerData.BulletTypes[0], new BulletData { Speed = 30, Range = range }, overrideAngle: Maths.VectorToAngle(target.transform.position - gun.transform.position), overrideDmg: damage);
		// A frame moves the bullet 0.5 units at speed 30, so these 30 frames cover 15 units,
		// enough for the distances used here.
		Frames(30);
	}
	/// <summary>
	/// Keeps the entries naming a Step sound and cuts each to its last five characters, so an entry
	/// ending in :StepA gives StepA, in the order played.
	/// </summary>
	static List<string> Played => MasterAudio.Log.Where(l => l.Contains(":Step")).Select(l => l.Substring(l.Length - 5)).ToList();

	[Fact]
	public void EnemyActivatesRunsItsPatternShootsAndDies()
	{
		Prepare();
		Player player = NewPlayer(new Vector2(10, 0));
		Enemy e = NewEnemy("EnemyS1T1", typeof(AIWeapon));
		GameObject shield = Go(e.gameObject, "Shield", typeof(BulletBlocker));
		e.gameObject.AddComponent<ShieldManager>();
		Build(e, Step(5f, Act(e.gameObject, typeof(AIWeapon), "{quantity:2,duration:{value:0.5},bulletData:{Speed:5,ForceAim:true}}")));
		bool destroyed = false;
		e.Destroyed += () => destroyed = true;

		e.SetActive(true);
		Assert.Contains("PlaySound3DAtTransformAndForget:EnemyHum", MasterAudio.Log);
		Frames(60);
		Assert.Equal(2, EmissionPools.BulletPools.Values.Sum(p => p.Active.Count));
		Frames(120); // aimed, they reach the ship: the first hit takes one hp, the ship recovers for its duration
		Assert.Equal(player.Destroyable.HpMax - 1, player.Destroyable.HpCurr);
		Assert.True(player.Destroyable.Recovering);
		// The wait is the recovery time in frames plus one, e.g. 91 frames for a 1.5 s recovery,
		// so the enemy's shot below lands.
		Frames((int)(player.Destroyable.RecoveryDuration * 60) + 1);
		Assert.False(player.Destroyable.Recovering);
		Shoot(player, 1, e);
		Assert.Equal(player.Destroyable.HpMax - 2, player.Destroyable.HpCurr);

		Shoot(e, 1);
		Assert.Equal(e.Destroyable.HpMax - 1, e.Destroyable.HpCurr);
		// 5.2 in steps of 0.5: the bullet's range runs out in the frame its cast would first reach the enemy; it vanishes, no hit
		e.transform.position = player.GetComponentInChildren<BulletEmitter>().transform.position + new Vector3(6.4f, 0);
		Shoot(e, 1, range: 5.2f);
		Assert.Equal(e.Destroyable.HpMax - 1, e.Destroyable.HpCurr);
		// This hit must be more than the HpMax - 1 left for the kill asserted next.
		Shoot(e, 5);
		Assert.True(destroyed);
		Assert.False(e.gameObject.activeSelf);
		Assert.False(shield.activeSelf); // its detached shield goes with it
	}

	[Fact]
	public void EnemyWithoutPatternRecoversFromAStun()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		Enemy e = Build(NewEnemy("EnemyS1T1", typeof(AIWeapon)));
		e.SetActive(true);
		e.Status.StunStart(PlayerData.BlueBulletStunDuration);
		Assert.True(e.Status.Stunned);
		// At 60 frames a second, 70 frames is about 1.17 s, so the check holds only for a stun
		// shorter than that.
		Frames(70);
		Assert.False(e.Status.Stunned);
	}

	[Fact]
	public void PatternManagerRunsItsStepsInOrderThenLoops()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		Enemy e = NewEnemy("EnemyS1T1", typeof(AIScriptable));
		Build(e, Step(0.5f, Act(e.gameObject, typeof(AIScriptable), "{sound:'StepA'}")), Step(0.5f, Act(e.gameObject, typeof(AIScriptable), "{sound:'StepB'}")));

		e.SetActive(true);
		// Each step lasts 0.5 s: by frame 40 (0.67 s) the second step has played StepB, and by
		// frame 70 (1.17 s) the pattern has looped back to StepA.
		Frames(40);
		Assert.Equal(new[] { "StepA", "StepB" }, Played);
		Frames(30);
		Assert.Equal(new[] { "StepA", "StepB", "StepA" }, Played);
		e.SetActive(false);
		Frames(60);
		Assert.Equal(3, Played.Count);
	}

	[Fact]
	public void MovingPatternsMoveAsTheirDataSays()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		// grid: two cells to the right in one second, then stops
		Enemy grid = NewEnemy("GridS1T1", typeof(AIGrid));
		Build(grid, Step(5f, Act(grid.gameObject, typeof(AIGrid), "{moveMode:'Bounce',direction:'Right',distance:2,stepDuration:{value:1}}")));
		// follow: heads for the player for one second
		Enemy follow = NewEnemy("FollowS1T1", typeof(Movable), typeof(AIFollow));
		follow.transform.position = new Vector2(0, 5);
		Build(follow, Step(5f, Act(follow.gameObject, typeof(AIFollow), "{followMode:'Follow',targetType:'Player',duration:{value:1}}")));
		// rotable: turns 90° in half a second
		Enemy rot = NewEnemy("RotS1T1", typeof(AIRotable));
		Build(rot, Step(5f, Act(rot.gameObject, typeof(AIRotable), "{rotateMode:'Pattern',angle:90,duration:{value:0.5}}")));
		// turret: aims at the player, a little below it, within its limits of ±45°
		Enemy turret = NewEnemy("TurretS1T1", typeof(AIRotable));
		Set(turret.GetComponent<AIRotable>(), "rotateSpeed", 10f, "angleLimits", new Couple { Min = -45, Max = 45 }).transform.position = new Vector2(0, 1);
		Build(turret, Step(5f, Act(turret.gameObject, typeof(AIRotable), "{rotateMode:'Aiming',infinite:true}")));

		foreach (Enemy e in new[] { grid, follow, rot, turret }) e.SetActive(true);
		Frames(10);
		Assert.True(follow.Movable.Activated);
		// From (0, 5) to the player at (10, 0) the direction is (10, -5) normalized, about (0.89,
		// -0.45).
		Assert.Equal(new Vector2(10, -5).normalized, follow.Movable.Direction);
		Frames(60);
		// After 70 frames, past the one-second move, the grid must sit at (2, 0, 0) and be
		// stopped; follow's one second is over too.
		Assert.Equal(new Vector3(2, 0, 0), grid.transform.position);
		Assert.False(grid.AIGrid.Activated);
		Assert.False(follow.Movable.Activated);
		Assert.Equal(90f, rot.transform.eulerAngles.z, 1);
		// From (0, 1) the player at (10, 0) lies at atan2(-1, 10), about -5.71°, inside ±45°;
		// eulerAngles reads it as about 354.3, DeltaAngle brings it back to -5.71, and precision 0
		// compares both rounded to -6.
		Assert.Equal(-5.7f, Mathf.DeltaAngle(0, turret.transform.eulerAngles.z), 0);
	}

	[Fact]
	public void HidingPatternsWaitForTheirCue()
	{
		Prepare();
		Player player = NewPlayer(new Vector2(10, 0));
		// busher: hidden, its pattern held until the player comes near
		Enemy busher = NewEnemy("BusherS1T1", typeof(AIBusher), typeof(AIScriptable));
		// The first step's AIBusher action holds the pattern while the player is farther than
		// distanceAppear, so StepB of the second step plays only after the player comes close.
		Build(busher, Step(0.5f, Act(busher.gameObject, typeof(AIBusher), "{distanceAppear:3}")), Step(0.5f, Act(busher.gameObject, typeof(AIScriptable), "{sound:'StepB'}")));
		// sneak: hidden, appears somewhere free in its spawn area
		GameObject location = Scenes.Location("Location");
		Go(location, "Water", typeof(UnityEngine.Tilemaps.Tilemap));
		Enemy sneak = NewEnemy("SneakS1T1", typeof(AISneak));
		RectTransform area = Go(sneak.gameObject, "SpawnArea").AddComponent<RectTransform>();
		// The spawn area is placed at (20, 20) and is 4 units wide; the x check below allows 3
		// units either side of 20.
		area.position = new Vector2(20, 20);
		area.sizeDelta = new Vector2(4, 4);
		sneak.transform.SetParent(location.transform);
		location.SetActive(true);
		LocationManager.AllLocationsLoaded.Clear();
		Build(sneak, Step(5f, Act(sneak.gameObject, typeof(AISneak), "{sneakAction:'Appear'}")));
		// jumper: can't be hit while in the air, lands with a sound
		Enemy jumper = NewEnemy("JumperS1T1", typeof(Movable), typeof(AIJumper));
		// A 0.5 s jump: at frame 10 the jumper is in the air with its hit collider off, by frame
		// 60 it has landed, collider on again, and JumpLand has played.
		Build(jumper, Step(5f, Act(jumper.gameObject, typeof(AIJumper), "{JumpDuration:0.5,JumpHeight:2}")));

		foreach (Enemy e in new[] { busher, jumper, sneak }) e.SetActive(true);
		Frames(10);
		Assert.InRange(sneak.transform.position.x, 17, 23);
		Assert.False(sneak.ColliderHit.enabled);
		Assert.False(jumper.ColliderHit.enabled);
		Assert.True(jumper.Tweenable.localPosition.x > 0);
		Frames(50);
		Assert.True(jumper.ColliderHit.enabled);
		Assert.True(sneak.ColliderHit.enabled);
		Assert.Contains("PlaySound3DAtTransformAndForget:" + Sfx.JumpLand.Str(), MasterAudio.Log);
		Assert.Empty(Played);
		Assert.False(busher.ColliderHit.enabled);

		// Moving the player from 10 to 2 units along x brings it within the busher's
		// distanceAppear of 3, which reveals it and lets its pattern reach StepB within 5 frames.
		player.transform.position = new Vector2(2, 0);
		Frames(5);
		Assert.True(busher.ColliderHit.enabled);
		Assert.Equal(new[] { "StepB" }, Played);
	}

	[Fact]
	public void ChargerAndHomingBulletAimAtTheirTarget()
	{
		Prepare();
		NewPlayer(new Vector2(10, 10));
		// charger: waits its pause, then dashes at the player
		Enemy charger = NewEnemy("ChargerS1T1", typeof(Movable), typeof(AICharge));
		// A pause of 0.5 s is 30 frames: at frame 20 the charger still waits, at frame 40 it
		// dashes towards the player at (10, 10), direction (1, 1) normalized.
		Build(charger, Step(5f, Act(charger.gameObject, typeof(AICharge), "{pauseDuration:{value:0.5},handleOutOfSight:false}")));
		charger.SetActive(true);
		Frames(20);
		Assert.False(charger.Movable.Activated);
		Frames(20);
		Assert.True(charger.Movable.Activated);
		Assert.Equal(new Vector2(1, 1).normalized, charger.Movable.Direction);

		// homing bullet: launched upward from (5, 0), turns towards its target at (0, 0)
		GameObject go = Go(null, "BulletPlayer");
		Set(Go(go, "Homing").AddComponent<Homing>(), "power", 0.2f);
		Bullet bullet = Add<Bullet>(go);
		go.SetActive(true);
		bullet.transform.position = new Vector2(5, 0);
		// Angle 90 fires it straight up; with power 0.2 it must have turned to 180°, along
		// negative x, within 20 frames, compared in whole degrees.
		bullet.Launch(new BulletData { Speed = 1, Range = 20 }, 1, 90, Vector2.zero, homingTarget: charger, searchHoming: false);
		Frames(20);
		Assert.Equal(180f, bullet.transform.eulerAngles.z, 0);
	}

	[Fact]
	public void BossGoesThroughItsPhasesAsPartsBreakAndIsDefeated()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		Boss boss = NewEnemy<Boss>("Boss1S3T1");
		GameObject parts = Go(boss.gameObject, "Parts");
		// Each phase gets its own part with two states and its own AIScriptable pattern on a child
		// object playing StepA or StepB, so Played shows which phase runs.
		BossPhaseData[] phases = new[] { "StepA", "StepB" }.Select(sound =>
		{
			BossPart part = Add<BossPart>(Go(parts, "Part" + sound));
			part.gameObject.AddComponent<SpriteRenderer>();
			Set(part, "states", new[] { new BossPartData(), new BossPartData() });
			GameObject phase = Go(boss.gameObject, "Phase" + sound);
			Add<AIScriptable>(phase);
			return new BossPhaseData { PartToDestroy = new[] { part }, Pattern = Pattern(phase, Step(5f, Act(phase, typeof(AIScriptable), "{sound:'" + sound + "'}"))) };
		}).ToArray();
		Set(boss, "phases", phases);
		boss.gameObject.AddComponent<BossCameraManager>();
		Build(boss).SetActive(true);
		Frames(2);
		Assert.Equal(boss.transform, CameraManager.Instance.StickyPoint);
		Assert.Equal(new[] { "StepA" }, Played);

		// Damage is given as a share of HpMax divided by DefenseMod: 0.6 here ends phase 0, breaks
		// its part and makes the boss invincible for the change; a full HpMax later ends the
		// fight.
		Shoot(boss, 0.6f * boss.Destroyable.HpMax / boss.Destroyable.DefenseMod);
		Assert.Equal(1, boss.CurrPhase);
		Assert.True(phases[0].PartToDestroy[0].IsFullyDestroyed);
		Assert.True(boss.Destroyable.Invincible);
		Frames(2);
		Assert.Equal(new[] { "StepA", "StepB" }, Played);
		Frames(100);
		Assert.False(boss.Destroyable.Invincible);

		Shoot(boss, boss.Destroyable.HpMax / boss.Destroyable.DefenseMod);
		Frames(300, 0.1f); // the boss explodes (in slow motion)
		Assert.False(boss.gameObject.activeSelf);
		Assert.Null(CameraManager.Instance.StickyPoint);
		Assert.True(WorldState.Get(Achievements.BeatBoss1.Str()));
		Assert.True(WorldState.Get(boss.name)); // stays beaten
	}

	[Fact]
	public void ArenaStageWonIsRecordedThenShownAtItsEntrance()
	{
		Prepare();
		Player player = NewPlayer(new Vector2(10, 0));
		GameObject arena = Go(null, "Arena");
		ArenaEntrance[] entrances = Enumerable.Range(0, 10).Select(i =>
		{
			// Ten entrances, each with the medal fill and perfect-medal particles; the checks look
			// at entrance 0, the one for the stage built below.
			ArenaEntrance entrance = Add<ArenaEntrance>(Go(arena, "Entrance" + i));
			Set(entrance, "medalFill", Go(entrance.gameObject, "MedalFill").AddComponent<SpriteRenderer>());
			Set(entrance, "perfectMedal", entrance.gameObject.AddComponent<ParticleSystem>());
			return entrance;
		}).ToArray();
		GameObject encounters = Go(arena, "Encounters");
		GameObject stage = Go(encounters, "1 - ArenaEncounterClose0");
		stage.AddComponent<BoxCollider2D>();
		stage.AddComponent<EncounterClose>();
		Enemy enemy = NewEnemy("EnemyS1T1");
		enemy.IsInArena = true;
		enemy.transform.SetParent(stage.transform);
		ArenaManager manager = Add<ArenaManager>(arena);
		Set(manager, "entrances", entrances);
		Set(manager, "Encounters", encounters);
		arena.SetActive(true);
		Build(enemy);
		Assert.True(entrances[0].MedalCurrentlyEmpty);

		// Sends the stage the trigger message Unity's physics would send when the player's hit
		// collider enters its BoxCollider2D, which starts the encounter; 70 frames later its enemy
		// is active.
		Engine.SendMessage(stage, "OnTriggerEnter2D", player.ColliderHit);
		Frames(70);
		Assert.True(enemy.Active);
		// Ten damage kills the enemy while the player has taken no hit, so stage 0 counts as done
		// and clean.
		Shoot(enemy, 10);
		Assert.True(WorldState.ArenaIsDone(0));
		Assert.True(WorldState.ArenaIsDoneClean(0)); // no hit taken

		// CheckProgress then shows the result at the entrance over 240 frames: the completion and
		// perfect sounds play and entrance 0's medal is filled.
		manager.CheckProgress();
		Frames(240);
		Assert.Equal(0, SGTime.GameFreezeScale); // the camera still shows the entrance
		Assert.Contains("PlaySound:" + Sfx.ArenaComplete.Str(), MasterAudio.Log);
		Assert.Contains("PlaySound:" + Sfx.ArenaPerfect.Str(), MasterAudio.Log);
		Assert.False(entrances[0].MedalCurrentlyEmpty);
	}
}
