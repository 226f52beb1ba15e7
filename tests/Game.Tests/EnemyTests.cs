using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Xunit;

public class EnemyTests : GameTest
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	// Serialized data written as the inspector holds it (private fields too).
	class Fields : DefaultContractResolver
	{
		protected override List<MemberInfo> GetSerializableMembers(Type t) =>
			(t.BaseType == null ? Enumerable.Empty<MemberInfo>() : GetSerializableMembers(t.BaseType)).Concat(t.GetFields(All & ~BindingFlags.Static)).ToList();
		protected override JsonProperty CreateProperty(MemberInfo m, MemberSerialization s) { JsonProperty p = base.CreateProperty(m, s); p.Readable = p.Writable = true; return p; }
	}
	static readonly JsonSerializerSettings Json = new() { ContractResolver = new Fields(), Converters = { new StringEnumConverter() } };
	static T Data<T>(string json) => JsonConvert.DeserializeObject<T>(json.Replace('\'', '"'), Json);

	static void Set(object o, string name, object v)
	{
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
		{
			if (t.GetField(name, All) is FieldInfo f) { f.SetValue(o is Type ? null : o, v); return; }
			if (t.GetProperty(name, All) is PropertyInfo p) { p.SetValue(o is Type ? null : o, v); return; }
		}
		throw new MissingMemberException(name);
	}
	// Unity serializes unset strings, arrays, lists and plain classes of a scene object as empty ones.
	static T Inspector<T>(T c) where T : Component => Fill(c, c.GetType(), 0);
	static T Fill<T>(T o, Type type, int depth)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All & ~BindingFlags.Static))
				if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && f.GetValue(o) == null && !f.IsInitOnly && depth < 4)
				{
					Type ft = f.FieldType;
					if (ft == typeof(string)) f.SetValue(o, "");
					else if (ft.IsArray) f.SetValue(o, Array.CreateInstance(ft.GetElementType(), 0));
					else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(o, Activator.CreateInstance(ft));
					else if (ft.IsClass && ft.IsSerializable && !typeof(UnityEngine.Object).IsAssignableFrom(ft) && ft.GetConstructor(Type.EmptyTypes) != null)
						f.SetValue(o, Fill(Activator.CreateInstance(ft), ft, depth + 1));
				}
		return o;
	}
	static void Raise(string gameEvent) => ((Action)typeof(GameManager).GetField(gameEvent, All).GetValue(null))?.Invoke();

	static PatternStep Step(float duration, params AIPatternAction[] actions) => Data<PatternStep>("{stepDuration:{value:" + duration + "},stepDurationRand:{value:0}}").With(s => Set(s, "actions", actions.ToList()));
	static AIPatternAction Act(MonoBehaviour component, string json)
	{
		AIPatternAction a = new AIPatternAction { component = component };
		FieldInfo f = typeof(AIPatternAction).GetField(component.GetType().Name + "Data");
		f.SetValue(a, Fill(JsonConvert.DeserializeObject(json.Replace('\'', '"'), f.FieldType, Json), f.FieldType, 0));
		return a;
	}

	static GameObject Child(GameObject parent, string name)
	{
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent.transform);
		return go;
	}

	// a blank debris prefab (inactive): body, sprite that bounces, shadow
	static MiniParticle Debris()
	{
		GameObject go = new GameObject("Debris");
		go.SetActive(false);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>();
		GameObject sprite = Child(go, "Sprite");
		sprite.AddComponent<SpriteRenderer>();
		sprite.AddComponent<Bounce>();
		Child(go, "Shadow").AddComponent<SpriteRenderer>();
		MiniParticle m = Inspector(go.AddComponent<MiniParticle>());
		Set(m, "duration", -1f); // lies until picked up
		return m;
	}

	// A player where the enemies look for it (position and velocity only).
	static Player NewPlayer(Vector2 at)
	{
		GameObject go = new GameObject("Player");
		go.SetActive(false);
		go.transform.position = at;
		Player p = go.AddComponent<Player>();
		Set(typeof(Player), "Instance", p);
		Movable m = go.AddComponent<Movable>();
		Set(m, "Rigid", go.AddComponent<Rigidbody2D>());
		Set(p, "Movable", m);
		Set(p, "powers", go.AddComponent<PlayerPowers>());
		Destroyable d = go.AddComponent<Destroyable>();
		Set(p, "Destroyable", d);
		d.SetHpMax(3);
		return p;
	}

	// What Player.SetActive reaches, on the same player.
	static Player NewPlayerFull()
	{
		Player p = NewPlayer(new Vector2(10, 0));
		PlayerView view = p.gameObject.AddComponent<PlayerView>();
		Set(view, "player", p);
		Set(p, "view", view);
		Set(p, "weapon", p.gameObject.AddComponent<PlayerWeapon>());
		Set(p, "control", p.gameObject.AddComponent<PlayerControl>());
		Set(p, "Animator", p.gameObject.AddComponent<Animator>());
		Set(p, "SurfaceHandler", p.gameObject.AddComponent<SurfaceHandler>());
		Set(p, "ColliderHit", p.gameObject.AddComponent<CircleCollider2D>());
		Set(p, "Rotable", p.gameObject.AddComponent<Rotable>());
		Set(p, "Rigid", p.Movable.Rigid);
		Set(p.Movable, "Trails", new TrailRenderer[0]);
		return p;
	}

	// An enemy as the scene holds it, inactive until Build(): a sprite, a destroyable, one emitter under "Weapons".
	static Enemy NewEnemy(string name, params Type[] ais) => NewEnemy<Enemy>(name, ais);
	static T NewEnemy<T>(string name, params Type[] ais) where T : Enemy
	{
		GameObject go = new GameObject(name) { tag = "Enemy" };
		go.SetActive(false);
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<CircleCollider2D>();
		Child(Child(go, "Tweenable"), "Sprite").AddComponent<SpriteRenderer>();
		Child(Child(go, "Weapons"), "Emitter").AddComponent<BulletEmitter>();
		Destroyable d = Inspector(go.AddComponent<Destroyable>());
		Set(d, "hpMax", 2);
		Set(d, "getHitBy", new[] { "PlayerEmission" });
		T e = Inspector(go.AddComponent<T>());
		Set(e, "OnActivated", new List<string> { "EnemyHum" });
		if (!ais.Contains(typeof(AIRotable))) go.AddComponent<Rotable>();
		foreach (Type t in ais) Inspector(go.AddComponent(t));
		return e;
	}

	// Gives the enemy its pattern, wakes it and loads the location and state as GameManager does.
	static AIPatternManager Build(Enemy e, params PatternStep[] steps)
	{
		AIPatternManager pm = e.gameObject.AddComponent<AIPatternManager>();
		Set(pm, "pattern", steps.ToList());
		Set(pm, "offset", new FloatGrid4());
		Set(pm, "initialStep", Step(0));
		e.gameObject.SetActive(true);
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
		return pm;
	}

	static void Prepare()
	{
		GameManager.State = GameState.Game;
		GameSettings.Difficulty = 1;
		WorldState.State = new(WorldState.Default);
		EmissionPools.BulletPools.Clear();
		DarkTonic.MasterAudio.MasterAudio.Log.Clear();
		DarkTonic.MasterAudio.MasterAudio.RegisterGroups(new[] { "EnemyHum", "StepA", "StepB", Sfx.JumpLand.Str(), Sfx.ArenaComplete.Str(), Sfx.ArenaPerfect.Str() });
		Sounds.PlayedThisFrame.Clear();
		Transform holder = new GameObject("EmissionPools").transform;
		// the Fx object of the global scene, its pools drawing blank drops and debris
		GameObject fx = new GameObject("Fx");
		fx.SetActive(false);
		Child(fx, "BlackScreen").AddComponent<UnityEngine.UI.Image>();
		Child(fx, "WhiteScreen").AddComponent<UnityEngine.UI.Image>();
		Fx f = fx.AddComponent<Fx>();
		Drop drop = Inspector(Debris().gameObject.AddComponent<Drop>());
		MiniParticle debris = Debris();
		foreach (string name in new[] { "crystalEnergy", "crystapHp", "crystalSuper", "crystalXp" }) Set(f, name, drop);
		foreach (string name in new[] { "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" }) Set(f, name, debris);
		fx.SetActive(true);
		GameObject post = new GameObject("PostProcess");
		post.SetActive(false);
		post.AddComponent<UnityEngine.Rendering.Volume>().profile.components.Add(ScriptableObject.CreateInstance<UnityEngine.Rendering.Universal.Bloom>());
		post.AddComponent<PostProcessManager>();
		post.SetActive(true);
		new GameObject(Music.PlaylistControler).AddComponent<DarkTonic.MasterAudio.PlaylistController>();
		GameObject gm = new GameObject("GameManager");
		gm.SetActive(false);
		Set(typeof(GameManager), "Instance", gm.AddComponent<GameManager>());
		Set(GameManager.Instance, "saveEncounters", true);
		GameObject cam = new GameObject("CameraManager");
		cam.SetActive(false);
		Child(Child(cam, "Tweenable"), "Camera").AddComponent<Camera>();
		cam.AddComponent<CameraManager>();
		cam.SetActive(true);
		foreach (Bullet bullet in EnemyData.BulletTypes)
			EmissionPools.BulletPools.Add(bullet, new Pool<Bullet>(bullet, bullet.name, holder));
	}

	static int ActiveBullets => EmissionPools.BulletPools.Values.Sum(p => p.Active.Count);

	[Fact]
	public void EnemyActivatesRunsItsPatternShootsAndDies()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		Enemy e = NewEnemy("EnemyS1T1", typeof(AIWeapon));
		Build(e, Step(1f, Act(e.AIWeapon ?? e.GetComponent<AIWeapon>(), "{quantity:3,duration:{value:0.5},weaponGroups:[],bulletData:{Speed:5}}")));
		bool destroyed = false;
		e.Destroyed += () => destroyed = true;

		e.SetActive(true);
		Assert.Contains(DarkTonic.MasterAudio.MasterAudio.Log, s => s.EndsWith(":EnemyHum"));
		Frames(60);
		Assert.Equal(3, ActiveBullets);

		GameObject playerBullet = new GameObject("Bullet") { tag = "PlayerEmission" };
		e.Destroyable.CheckCollision(playerBullet, 5, Vector2.zero);
		Frames(1);
		Assert.True(destroyed);
		Assert.False(e.gameObject.activeSelf);
	}

	static List<string> Played => DarkTonic.MasterAudio.MasterAudio.Log.Where(l => l.Contains(":Step")).Select(l => l.Substring(l.Length - 5)).ToList();

	[Fact]
	public void PatternManagerRunsItsStepsInOrderThenLoops()
	{
		Prepare();
		NewPlayer(new Vector2(10, 0));
		Enemy e = NewEnemy("EnemyS1T1", typeof(AIScriptable));
		Build(e, Step(0.5f, Act(e.GetComponent<AIScriptable>(), "{sound:'StepA'}")), Step(0.5f, Act(e.GetComponent<AIScriptable>(), "{sound:'StepB'}")));

		e.SetActive(true);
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
		// grid: two cells to the right in one second, then snapped and stopped
		Enemy grid = NewEnemy("GridS1T1", typeof(AIGrid));
		Build(grid, Step(5f, Act(grid.GetComponent<AIGrid>(), "{moveMode:'Bounce',direction:'Right',distance:2,stepDuration:{value:1}}")));
		// follow: heads to the player for one second
		Enemy follow = NewEnemy("FollowS1T1", typeof(Movable), typeof(AIFollow));
		follow.transform.position = new Vector2(0, 5);
		Build(follow, Step(5f, Act(follow.GetComponent<AIFollow>(), "{followMode:'Follow',targetType:'Player',duration:{value:1}}")));
		// rotable: turns 90° in half a second
		Enemy rot = NewEnemy("RotS1T1", typeof(AIRotable));
		Build(rot, Step(5f, Act(rot.GetComponent<AIRotable>(), "{rotateMode:'Pattern',angle:90,duration:{value:0.5}}")));

		foreach (Enemy e in new[] { grid, follow, rot }) e.SetActive(true);
		Frames(10);
		Assert.True(follow.Movable.Activated);
		Assert.Equal(new Vector2(10, -5).normalized, follow.Movable.Direction);
		Frames(60);
		Assert.Equal(new Vector3(2, 0, 0), grid.transform.position);
		Assert.False(grid.AIGrid.Activated);
		Assert.False(follow.Movable.Activated);
		Assert.Equal(90f, rot.transform.eulerAngles.z, 1);
	}


	[Fact]
	public void HidingPatternsWaitForTheirCue()
	{
		Prepare();
		Player player = NewPlayer(new Vector2(10, 0));
		// busher: hidden, its pattern held until the player comes near
		Enemy busher = NewEnemy("BusherS1T1", typeof(AIBusher), typeof(AIScriptable));
		Build(busher, Step(0.5f, Act(busher.GetComponent<AIBusher>(), "{distanceAppear:3}")), Step(0.5f, Act(busher.GetComponent<AIScriptable>(), "{sound:'StepB'}")));
		// jumper: leaves the ground (no hits) for the jump, lands with a sound
		Enemy jumper = NewEnemy("JumperS1T1", typeof(Movable), typeof(AIJumper));
		Build(jumper, Step(5f, Act(jumper.GetComponent<AIJumper>(), "{JumpDuration:0.5,JumpHeight:2}")));

		busher.SetActive(true);
		jumper.SetActive(true);
		Frames(10);
		Assert.False(jumper.ColliderHit.enabled);
		Assert.True(jumper.Tweenable.localPosition.x > 0);
		Frames(50);
		Assert.True(jumper.ColliderHit.enabled);
		Assert.Contains("PlaySound3DAtTransformAndForget:" + Sfx.JumpLand.Str(), DarkTonic.MasterAudio.MasterAudio.Log);
		Assert.Empty(Played);
		Assert.False(busher.ColliderHit.enabled);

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
		Build(charger, Step(5f, Act(charger.GetComponent<AICharge>(), "{pauseDuration:{value:0.5},handleOutOfSight:false}")));
		charger.SetActive(true);
		Frames(20);
		Assert.False(charger.Movable.Activated);
		Frames(20);
		Assert.True(charger.Movable.Activated);
		Assert.Equal(new Vector2(1, 1).normalized, charger.Movable.Direction);

		// homing bullet: launched upward, turns towards its target
		GameObject go = new GameObject("BulletPlayer");
		go.SetActive(false);
		Set(Child(go, "Homing").AddComponent<Homing>(), "power", 0.2f);
		Bullet bullet = Inspector(go.AddComponent<Bullet>());
		go.SetActive(true);
		bullet.Launch(new BulletData { Speed = 1, Range = 20 }, 1, 90, Vector2.zero, homingTarget: charger, searchHoming: false);
		bullet.transform.position = new Vector2(5, 0);
		Frames(20);
		Assert.Equal(180f, bullet.transform.eulerAngles.z, 0);
	}


	[Fact]
	public void BossGoesThroughItsPhasesAsPartsBreakAndIsDefeated()
	{
		Prepare();
		NewPlayerFull();
		Boss boss = NewEnemy<Boss>("Boss1S3T1");
		GameObject parts = Child(boss.gameObject, "Parts");
		BossPhaseData[] phases = new[] { "StepA", "StepB" }.Select(sound =>
		{
			BossPart part = Inspector(Child(parts, "Part" + sound).AddComponent<BossPart>());
			part.gameObject.AddComponent<SpriteRenderer>();
			Set(part, "states", new[] { new BossPartData(), new BossPartData() });
			GameObject phase = Child(boss.gameObject, "Phase" + sound);
			AIScriptable ai = Inspector(phase.AddComponent<AIScriptable>());
			AIPatternManager pm = phase.AddComponent<AIPatternManager>();
			Set(pm, "pattern", new List<PatternStep> { Step(5f, Act(ai, "{sound:'" + sound + "'}")) });
			Set(pm, "offset", new FloatGrid4());
			Set(pm, "initialStep", Step(0));
			return new BossPhaseData { PartToDestroy = new[] { part }, Pattern = pm };
		}).ToArray();
		Set(boss, "phases", phases);
		Build(boss);
		GameObject bullet = new GameObject("Bullet") { tag = "PlayerEmission" };

		boss.SetActive(true);
		Frames(2);
		Assert.Equal(new[] { "StepA" }, Played);
		boss.Destroyable.CheckCollision(bullet, 0.6f * boss.Destroyable.HpMax / boss.Destroyable.DefenseMod, Vector2.zero);
		Assert.Equal(1, boss.CurrPhase);
		Assert.True(phases[0].PartToDestroy[0].IsFullyDestroyed);
		Assert.True(boss.Destroyable.Invincible);
		Frames(2);
		Assert.Equal(new[] { "StepA", "StepB" }, Played);
		Frames(100);
		Assert.False(boss.Destroyable.Invincible);

		boss.Destroyable.CheckCollision(bullet, boss.Destroyable.HpMax / boss.Destroyable.DefenseMod, Vector2.zero);
		Frames(150, 0.1f);
		Assert.False(boss.gameObject.activeSelf);
		Assert.True(WorldState.Get(Achievements.BeatBoss1.Str()));
		Assert.True(WorldState.Get(boss.name));
	}


	[Fact]
	public void ArenaStageWonIsRecordedThenShownAtItsEntrance()
	{
		Prepare();
		Player player = NewPlayerFull();
		player.tag = "Player";
		GameObject arena = new GameObject("Arena");
		arena.SetActive(false);
		ArenaEntrance[] entrances = Enumerable.Range(0, 10).Select(i =>
		{
			ArenaEntrance entrance = Inspector(Child(arena, "Entrance" + i).AddComponent<ArenaEntrance>());
			Set(entrance, "medalFill", Child(entrance.gameObject, "MedalFill").AddComponent<SpriteRenderer>());
			Set(entrance, "perfectMedal", entrance.gameObject.AddComponent<ParticleSystem>());
			return entrance;
		}).ToArray();
		GameObject encounters = Child(arena, "Encounters");
		EncounterClose stage = Child(encounters, "1 - ArenaEncounterClose0").AddComponent<EncounterClose>();
		stage.gameObject.AddComponent<BoxCollider2D>();
		Enemy enemy = NewEnemy("EnemyS1T1");
		enemy.IsInArena = true;
		enemy.transform.SetParent(stage.transform);
		ArenaManager manager = Inspector(arena.AddComponent<ArenaManager>());
		Set(manager, "entrances", entrances);
		Set(manager, "Encounters", encounters);
		arena.SetActive(true);
		Build(enemy);
		Assert.True(entrances[0].MedalCurrentlyEmpty);

		Engine.SendMessage(stage.gameObject, "OnTriggerEnter2D", player.ColliderHit);
		Frames(60);
		Assert.True(enemy.Active);
		enemy.Destroyable.CheckCollision(new GameObject("Bullet") { tag = "PlayerEmission" }, 10, Vector2.zero);
		Assert.True(WorldState.ArenaIsDone(0));
		Assert.True(WorldState.ArenaIsDoneClean(0));

		manager.CheckProgress();
		Frames(240);
		Assert.Equal(0, SGTime.GameFreezeScale); // while the camera shows the entrance
		Assert.Contains("PlaySound:" + Sfx.ArenaComplete.Str(), DarkTonic.MasterAudio.MasterAudio.Log);
		Assert.Contains("PlaySound:" + Sfx.ArenaPerfect.Str(), DarkTonic.MasterAudio.MasterAudio.Log);
		Assert.False(entrances[0].MedalCurrentlyEmpty);
	}

}

static class TestExtensions
{
	public static T With<T>(this T o, Action<T> a) { a(o); return o; }
}