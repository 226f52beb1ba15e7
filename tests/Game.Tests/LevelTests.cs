using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.SceneManagement;
using Xunit;

// Locks and unlockers, encounters and locations, the race, surfaces.
public class LevelTests : GameTest
{
	static T Add<T>(string name, Transform parent = null, params string[] children) where T : Component
	{
		var go = new GameObject(name);
		go.SetActive(false);
		if (parent) go.transform.SetParent(parent);
		foreach (string child in children)
		{
			var c = new GameObject(child);
			c.transform.SetParent(go.transform);
			if (child.StartsWith("Emote") || child.StartsWith("Particle") || child.StartsWith("Signal") || child.StartsWith("Dungeon")) c.AddComponent<ParticleSystem>();
			else if (child.Contains("Shine")) c.AddComponent<ShineEffect>();
			else if (child.EndsWith("Screen")) c.AddComponent<UnityEngine.UI.Image>();
			else if (child != "Tweenable") c.AddComponent<SpriteRenderer>();
		}
		return Comp<T>(go);
	}

	// A component as the inspector holds it: serialized strings, arrays, lists and plain classes never null
	static T Comp<T>(GameObject go) where T : Component
	{
		T comp = go.AddComponent<T>();
		for (Type t = typeof(T); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.GetValue(comp) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.FieldType.IsSubclassOf(typeof(UnityEngine.Object)))
					f.SetValue(comp, f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
						: f.FieldType.IsSerializable && !f.FieldType.IsAbstract && !f.FieldType.IsSubclassOf(typeof(Delegate)) ? Activator.CreateInstance(f.FieldType) : null);
		return comp;
	}

	// Serialized fields as the inspector sets them: name, value, name, value...
	static T Set<T>(T o, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			for (Type t = o.GetType(); t != null; t = t.BaseType)
				t.GetField((string)fields[i], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)?.SetValue(o, fields[i + 1]);
		return o;
	}

	static void Raise(string gameEvent) =>
		((Action)typeof(GameManager).GetField(gameEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke();

	static T On<T>(T c) where T : Component
	{
		c.gameObject.SetActive(true);
		return c;
	}

	static DoorLocked Door(string name, Transform parent = null) => On(Add<DoorLocked>(name, parent, "Above", "Under"));

	// The physics engine telling a trigger that the player's ship came in
	static void Enter(Component trigger, Collider2D ship = null) =>
		Engine.SendMessage(trigger.gameObject, "OnTriggerEnter2D", ship ?? new GameObject("Ship") { tag = "Player" }.AddComponent<BoxCollider2D>());

	// Fx and its pools, as the GlobalObjects scene holds them
	static void GlobalFx()
	{
		new GameObject("GameManager").AddComponent<GameManager>().enabled = false; // its inspector values, not started
		var fx = Add<Fx>("Fx", null, "BlackScreen", "WhiteScreen");
		foreach (string name in new[] { "crystalEnergy", "crystapHp", "crystalSuper", "crystalXp", "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" })
		{
			var prefab = Add<MiniParticle>(name, null, "Sprite", "Shadow");
			prefab.transform.Find("Sprite").gameObject.AddComponent<Bounce>();
			prefab.gameObject.AddComponent<Rigidbody2D>();
			prefab.gameObject.AddComponent<CircleCollider2D>();
			Set(fx, name, name.StartsWith("debris") ? prefab : Comp<Drop>(prefab.gameObject));
		}
		On(fx);
	}

	static CameraManager Cam()
	{
		if (CameraManager.Instance) return CameraManager.Instance;
		var camera = Add<CameraManager>("CameraManager", null, "Tweenable");
		new GameObject("Camera").AddComponent<Camera>().transform.SetParent(camera.transform.Find("Tweenable"));
		On(camera);
		return camera;
	}

	static Player Player()
	{
		Cam();
		var player = Add<Player>("Player", null, "TweenableWobble", "Tweenable", "Sprite", "CrystalShineEffect",
			"EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid");
		var go = player.gameObject;
		go.tag = "Player";
		go.AddComponent<Rigidbody2D>();
		go.AddComponent<BoxCollider2D>();
		go.AddComponent<Animator>();
		Comp<Destroyable>(go);
		Comp<Movable>(go);
		go.AddComponent<Rotable>();
		go.AddComponent<PlayerView>();
		go.AddComponent<PlayerEmote>();
		Set(go.AddComponent<PlayerPowers>(), "prefabAlly", Add<NpcTinyAlly>("Ally"));
		go.AddComponent<PlayerWeapon>();
		go.AddComponent<PlayerControl>();
		var surface = Add<SurfaceHandler>("Surface", go.transform);
		On(Set(surface, "surfaceColliders", new Collider2D[] { surface.gameObject.AddComponent<BoxCollider2D>() }));
		go.SetActive(true);
		return player;
	}

	static void Fresh(GameState state = GameState.Loading)
	{
		WorldState.State = new(WorldState.Default);
		PlayerState.Crystalized = true;
		GameManager.State = state;
		PlayerState.DungeonKeys = PlayerState.DungeonKeyDefault;
		PlayerState.UniqueKeys = PlayerState.UniqueKeysDefault;
		LocationManager.AllLocationsLoaded.Clear();
		LocationManager.TransitionsLoaded.Clear();
		new GameObject(Music.PlaylistControler).AddComponent<DarkTonic.MasterAudio.PlaylistController>();
	}

	static Unlocker Unlocker(string name, Lock target, KeyUse keyUse, params Unlocker[] group)
	{
		var u = Add<Unlocker>(name, null, "SignalUnlocker", "Top", "Bot");
		u.gameObject.AddComponent<BoxCollider2D>();
		return On(Set(u, "target", target, "keyUse", keyUse, "travelingToTarget", false, "group", group));
	}

	[Fact]
	public void KeyHeldOpensItsDoorAndIsUsed()
	{
		Fresh();
		var door = Door("DoorA");
		var unlocker = Unlocker("UnlockerA", door, KeyUse.Normal);
		Raise("GameStateLoaded");

		Enter(unlocker);
		Assert.False(door.Unlocked);

		PlayerState.DungeonKeys[0] = 1;
		Enter(unlocker);
		Frames(90);

		Assert.True(WorldState.Get("DoorA"));
		Assert.Equal(0, PlayerState.DungeonKeys[0]);
		Assert.Equal(0.65f, door.SpriteAbove.size.y, 3);
	}

	[Fact]
	public void GroupedUnlockersOpenOnlyOnceAllArePressed()
	{
		Fresh();
		var door = Door("DoorB");
		var group = new Unlocker[2];
		group[0] = Unlocker("U1", door, KeyUse.None, group);
		group[1] = Unlocker("U2", door, KeyUse.None, group);
		Raise("GameStateLoaded");

		Enter(group[0]);
		Assert.False(door.Unlocked);
		Enter(group[1]);
		Assert.True(door.Unlocked);
	}

	[Fact]
	public void HiddenTransitionIsShutUntilItsUnlockerRevealsIt()
	{
		Fresh();
		Cam();
		var transition = On(Set(Add<Transition>("Secret", null, "Sprite", "EntryPoint"), "isUnlockable", true));
		var unlocker = Unlocker("U3", transition, KeyUse.None);
		Raise("GameStateLoaded");
		var sprite = transition.GetComponentInChildren<SpriteRenderer>();
		Assert.False(sprite.enabled);
		Enter(transition);
		Assert.NotSame(transition, Transition.LastTransition);

		Enter(unlocker);
		Frames(70);
		Assert.True(WorldState.Get("Secret"));
		Assert.True(sprite.enabled);
	}

	static UnlockerTorch Torch(string name, Lock target, UnlockerTorch[] group)
	{
		var t = Add<UnlockerTorch>(name);
		On(Add<Torch>("Torch", t.transform, "ParticleActivated", "ParticleFire"));
		return On(Set(t, "target", target, "torchGroup", group, "travelingToTarget", false));
	}

	[Fact]
	public void TorchesLitTogetherOpenTheirLockAndAreRelitIfNotSaved()
	{
		Fresh();
		var door = Door("DoorC");
		var group = new UnlockerTorch[2];
		group[0] = Torch("T1", door, group);
		group[1] = Torch("T2", door, group);
		Raise("GameStateLoaded");
		Player();

		group[0].Lite();
		Frames(60);
		Assert.False(door.Unlocked);
		group[1].Lite();
		Frames(60);
		Assert.True(door.Unlocked);

		// Torches saved lit while their door was not: they must be lit again
		WorldState.State = new() { ["T1"] = true, ["T2"] = true };
		group[0].RestoreWorldStateIfTargetLocked();
		Assert.False(group[0].Activated || group[1].Activated);
	}

	[Theory]
	[InlineData(8, true)]
	[InlineData(7, false)]
	public void SpiritTowerOpensWithEightTinySpiritsFreed(int freed, bool opens)
	{
		Fresh();
		for (int i = 0; i < freed; i++) WorldState.State[WorldState.NpcTiny + i] = true;
		var door = Door("DoorD");
		var tower = Add<SpiritTowerUnlocker>("Tower");
		var slots = new SpiritLockSlot[8];
		for (int i = 0; i < 8; i++)
		{
			slots[i] = Add<SpiritLockSlot>("Slot", tower.transform, "Active", "ParticleActivate", "ParticleMissing");
			var particles = slots[i].GetComponentsInChildren<ParticleSystem>(true);
			On(Set(slots[i], "spriteActive", slots[i].GetComponentInChildren<SpriteRenderer>(true), "particleActivate", particles[0], "particleMissing", particles[1]));
		}
		On(Set(tower, "spiritSlots", slots, "target", door));
		Raise("GameStateLoaded");
		Player();

		Enter(tower);
		Frames(300);
		Assert.Equal(opens, door.Unlocked);
	}

	static RaceManager Race(Lock target, out RaceCheckpoint start, out RaceCheckpoint checkpoint)
	{
		var race = Set(Add<RaceManager>("Race"), "target", target, "travelingToTarget", false, "duration", 2.7247f); // one music loop
		var checkpoints = new RaceCheckpoint[2];
		for (int i = 0; i < 2; i++)
		{
			checkpoints[i] = Add<RaceCheckpoint>("Checkpoint" + i, race.transform);
			for (int t = 0; t < 2; t++) On(Add<Torch>("Torch", checkpoints[i].transform, "ParticleActivated", "ParticleFire"));
			On(checkpoints[i]);
		}
		Set(checkpoints[0], "isStartCheckpoint", true);
		(start, checkpoint) = (checkpoints[0], checkpoints[1]);
		return On(race);
	}

	[Fact]
	public void RaceWonByLightingEveryCheckpointInTimeOpensItsLock()
	{
		Fresh();
		var door = Door("DoorR");
		var race = Race(door, out var start, out var checkpoint);
		Raise("GameStateLoaded");
		var player = Player();

		Enter(checkpoint);
		Assert.False(checkpoint.Activated);
		Enter(start);
		Assert.True(race.Running);
		Frames(60);
		Enter(checkpoint);
		Assert.False(race.Running);
		Assert.True(race.Completed);
		Frames(120);
		Assert.True(door.Unlocked);
		Assert.True(player.Active);
	}

	[Fact]
	public void RaceLostWhenTimeRunsOut()
	{
		Fresh();
		var door = Door("DoorR");
		var race = Race(door, out var start, out var checkpoint);
		Raise("GameStateLoaded");
		Player();

		Enter(start);
		Frames(30, 0.1f);
		Assert.False(race.Running);
		Assert.False(start.Activated);
		Enter(checkpoint);
		Assert.False(checkpoint.Activated || race.Completed || door.Unlocked);
	}

	[Theory]
	[InlineData(16, true)] // hole
	[InlineData(4, true)] // water
	[InlineData(6, false)] // deep water, the ship hovers over it
	public void ShipOverASurfaceItCannotCrossFallsAndIsPutBackWhereItWasSafe(int layer, bool falls)
	{
		Fresh(GameState.Game);
		GlobalFx();
		var player = Player();
		Raise("GameLocationLoaded");
		bool fallen = false;
		player.SurfaceHandler.Fallen += () => fallen = true;
		var surface = new GameObject("Surface") { layer = layer };
		surface.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
		surface.transform.position = new Vector3(10, 0, 0);
		Frames(2);

		player.transform.position = new Vector3(10, 0, 0);
		Frames(4);
		Assert.Equal(!falls, player.Active);
		Frames(12, 0.1f);
		Assert.Equal(falls, fallen);
		Assert.True(player.Active);
		Assert.Equal(falls ? 0 : 10, player.transform.position.x);
	}

	static Enemy Enemy(Transform encounter)
	{
		var enemy = Add<Enemy>("Enemy", encounter, "Sprite");
		enemy.gameObject.AddComponent<Rigidbody2D>();
		enemy.gameObject.AddComponent<BoxCollider2D>();
		Comp<Destroyable>(enemy.gameObject);
		enemy.gameObject.SetActive(true);
		return enemy;
	}

	[Fact]
	public void ClosedEncounterShutsItsDoorsUntilItsEnemiesAreDestroyedThenSaves()
	{
		Fresh(GameState.Game);
		GlobalFx();
		var encounter = Add<EncounterClose>("EncounterX");
		encounter.gameObject.AddComponent<BoxCollider2D>();
		var door = Door("DoorE", encounter.transform);
		var enemies = new[] { Enemy(encounter.transform), Enemy(encounter.transform) };
		On(encounter);
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
		Player();
		Raise("GameLocationLoaded");

		Enter(encounter);
		Frames(60);
		Assert.Same(encounter, EncounterClose.Current);
		Assert.Equal(2.1f, door.SpriteUnder.size.y, 3);
		enemies[0].Destroyable.GetDestroyed();
		Assert.True(encounter.Begun);
		enemies[1].Destroyable.GetDestroyed();
		Assert.True(encounter.Done && !encounter.Begun);
		Assert.Null(EncounterClose.Current);
		Assert.True(WorldState.Get("EncounterX"));
	}

	// A location scene: its location holding a doorway to another location
	static void LocationScene(string name, int index, string destination, Vector3 doorway) => SceneManager.Register(name, index, () =>
	{
		var go = Add<ActivationManager>(name, null, "Encounters", "Decoration", "Elements"); // before Location: it gathers the objects before Location hides them
		go.gameObject.AddComponent<Location>();
		foreach (string child in new[] { "Open", "Close", "Hidden" }) new GameObject(child).transform.SetParent(go.transform.Find("Encounters"));
		var transition = Set(Add<Transition>("Doorway", go.transform.Find("Elements"), "EntryPoint"), "destinationLocation", destination, "direction", CA.Vector4D.Up, "biomeTrigger", Biome.Cave);
		transition.transform.position = doorway;
		On(transition);
		Door("Far", go.transform.Find("Elements")).transform.position = doorway + new Vector3(200, 0, 0);
		On(go);
	});

	[Fact]
	public void TransitionTakesThePlayerToItsTargetInTheOtherLocation()
	{
		Fresh();
		GlobalFx();
		var pp = new GameObject("PostProcessManager");
		pp.SetActive(false);
		var profile = pp.AddComponent<UnityEngine.Rendering.Volume>().profile;
		foreach (Type t in new[] { typeof(Bloom), typeof(LensDistortion), typeof(Vignette), typeof(ColorAdjustments), typeof(ChromaticAberration), typeof(WhiteBalance), typeof(ShadowsMidtonesHighlights) })
			profile.components.Add((UnityEngine.Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		pp.AddComponent<PostProcessManager>();
		pp.SetActive(true);
		On(Add<Light2D>("Lights")).gameObject.AddComponent<LightManager>();
		On(Add<ParticlesAmbientManager>("Ambient", null, "Dungeon2", "Dungeon5"));
		var hud = new GameObject("HUD");
		hud.SetActive(false);
		hud.AddComponent<RectTransform>();
		hud.AddComponent<CanvasGroup>();
		var images = new[] { "TrapBlur", "TrapSpikes", "TrapShadow" }.SelectMany(n => new object[] { n, new GameObject(n).AddComponent<UnityEngine.UI.Image>() }).ToArray();
		typeof(UIManager).GetProperty("HUD").SetValue(null, On(Set(hud.AddComponent<HUD>(), images)));
		typeof(UIManager).GetProperty("TextMessage").SetValue(null, On(Set(Add<TextMessage>("TextMessage"), "canvas", new GameObject().AddComponent<CanvasGroup>())));
		LocationScene("Overworld", 50, "Cave", new Vector3(0, 5, 0));
		LocationScene("Cave", 51, "Overworld", new Vector3(100, 0, 0));
		SceneManager.LoadSceneAsync("Overworld", LoadSceneMode.Additive);
		SceneManager.LoadSceneAsync("Cave", LoadSceneMode.Additive);
		Frames(8);
		GameManager.State = GameState.Game;
		var player = Player();
		Raise("GameLocationLoaded");
		LocationManager.SetLocation("Overworld");
		Frames(60);
		var overworld = LocationManager.AllLocationsLoaded["Overworld"].Elements;
		Assert.True(overworld.Find("Doorway").gameObject.activeSelf);
		Assert.False(overworld.Find("Far").gameObject.activeSelf); // too far from the camera

		Enter(LocationManager.TransitionsLoaded["Overworld > Cave_0"], player.ColliderHit);
		Frames(60, 0.1f);
		Assert.Equal("Cave", LocationManager.Current.Id);
		Assert.Equal("Cave", PlayerState.CurrLocation);
		Assert.Equal(new Vector2(100, -2.1f), (Vector2)player.transform.position);
		Assert.False(overworld.Find("Doorway").gameObject.activeSelf);
		Assert.True(LocationManager.AllLocationsLoaded["Cave"].Elements.Find("Doorway").gameObject.activeSelf);
		Assert.True(player.Active);
	}
}
