/*
 * Exercises the level's locks and what opens them, encounters, the race, surface falls and
 * location transitions by building each object in code and driving it frame by frame. A test
 * usually calls Fresh to set the game state, reset the key counts and add the audio scene, then
 * builds its objects. It raises GameStateLoaded or calls Loaded so they read WorldState, and feeds
 * them trigger entries through Engine.SendMessage, as the physics engine would. The asserts then
 * read a lock's Unlocked flag, WorldState entries, sprite sizes or the player's Active state after
 * a set number of frames.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using static Scene;

// Locks and unlockers, encounters and locations, the race, surfaces.
public class LevelTests : GameTest
{
	/// <summary>
	/// Builds a locked door with Above and Under sprite children; the key test reads the height of
	/// SpriteAbove and the encounter test reads the height of SpriteUnder.
	/// </summary>
	static DoorLocked Door(string name, GameObject parent = null)
	{
		GameObject go = Go(parent, name);
		Kids(go, typeof(SpriteRenderer), "Above", "Under");
		return On(go.AddComponent<DoorLocked>());
	}

	// The physics engine telling a trigger that the player's ship came in
	static void Enter(Component trigger, Collider2D ship = null) =>
		Engine.SendMessage(trigger.gameObject, "OnTriggerEnter2D", ship ?? new GameObject("Ship") { tag = "Player" }.AddComponent<BoxCollider2D>());

	// GameManager (not started) and Fx, as the GlobalObjects scene holds them
	static void GlobalFx()
	{
		Manager();
		Scene.GlobalFx();
	}

	static Player Player()
	{
		Cam();
		return BuildPlayer();
	}

	/// <summary>
	/// Loading is the default state; tests that need the ship to move, fight or fall pass
	/// GameState.Game instead.
	/// </summary>
	static void Fresh(GameState state = GameState.Loading)
	{
		GameManager.State = state;
		PlayerState.DungeonKeys = PlayerState.DungeonKeyDefault;
		PlayerState.UniqueKeys = PlayerState.UniqueKeysDefault;
		Scenes.Audio();
	}

	/// <summary>
	/// group is the caller's own array, still being filled one entry at a time; by the first Enter
	/// every entry is set, so each unlocker of the group sees all the others.
	/// </summary>
	static Unlocker Unlocker(string name, Lock target, KeyUse keyUse, params Unlocker[] group)
	{
		GameObject go = Go(null, name, typeof(BoxCollider2D));
		Go(go, "SignalUnlocker", typeof(ParticleSystem));
		Kids(go, typeof(SpriteRenderer), "Top", "Bot");
		return On(Add<Unlocker>(go, "target", target, "keyUse", keyUse, "travelingToTarget", false, "group", group));
	}

	static Torch Torch(GameObject parent)
	{
		GameObject go = Go(parent, "Torch");
		Kids(go, typeof(ParticleSystem), "ParticleActivated", "ParticleFire");
		return On(go.AddComponent<Torch>());
	}

	[Fact]
	public void KeyHeldOpensItsDoorAndIsUsed()
	{
		Fresh();
		var door = Door("DoorA");
		var unlocker = Unlocker("UnlockerA", door, KeyUse.Normal);
		Raise("GameStateLoaded");

		// With no dungeon key held, entering the unlocker leaves the door locked.
		Enter(unlocker);
		Assert.False(door.Unlocked);

		// One key given: the next entry opens the door, spends the key (1 to 0) and saves DoorA in
		// WorldState. 90 frames at 1/60 s make 1.5 s of game time.
		PlayerState.DungeonKeys[0] = 1;
		Enter(unlocker);
		Frames(90);

		Assert.True(WorldState.Get("DoorA"));
		Assert.Equal(0, PlayerState.DungeonKeys[0]);
		// The door's upper sprite ends 0.65 high, checked to 3 decimals.
		Assert.Equal(0.65f, door.SpriteAbove.size.y, 3);
	}

	[Fact]
	public void StrongDoorAndFinalBossDoorTakeThePoseOfTheLoadedSave()
	{
		Fresh(GameState.Game);
		GlobalFx();
		Player();
		GameObject wing = Go(null, "Wing");
		On(Add<StrongDoor>(Go(null, "StrongDoorS"), "parts", new[] { new LockPart { go = wing, positionUnlocked = new Vector2(0, 3), angleUnlocked = 90 } }));
		GameObject boss = Go(null, "BossDoorFinal", typeof(BoxCollider2D));
		Go(boss, "DoorRight", typeof(BoxCollider2D)).transform.localPosition = new Vector3(1, 0);
		Go(boss, "DoorLeft", typeof(BoxCollider2D)).transform.localPosition = new Vector3(-1, 0);
		var bossDoor = On(Add<BossDoorFinal>(boss, "crystalsBoss", new[] { Go<SpriteRenderer>(boss, "Crystal1") }, "particleOpen", Go<ParticleSystem>(boss, "ParticleOpen")));
		// Both saved flags are set before Loaded, so the load reads them: the wing must be at y 3
		// and turned 90 degrees.
		WorldState.State["StrongDoorS"] = WorldState.State["Dungeon1CrystalBoss"] = true;
		Loaded();
		Assert.Equal(3f, wing.transform.localPosition.y, 3); // the strong door saved open: its part slid and turned open
		Assert.Equal(90f, wing.transform.eulerAngles.z, 3);

		Enter(bossDoor);
		// 480 frames at 1/60 s give 8 s for the boss door to finish opening.
		Frames(480);
		Transform right = boss.transform.Find("DoorRight");
		Assert.True(bossDoor.Open && !right.GetComponent<Collider2D>().enabled);
		// GameReset followed by GameStateLoaded plays a return to the title and a new load; with
		// the flag now false, the right half must be active again, collide again and sit back at
		// its starting x of 1.
		WorldState.State["BossDoorFinal"] = false; // back to the title, then a save where it is shut
		Raise("GameReset");
		Raise("GameStateLoaded");
		Assert.True(right.gameObject.activeSelf && right.GetComponent<Collider2D>().enabled);
		Assert.Equal(1f, right.localPosition.x, 3);
	}

	[Fact]
	public void GroupedUnlockersOpenOnlyOnceAllArePressed()
	{
		Fresh();
		var door = Door("DoorB");
		var group = new Unlocker[2];
		// The pair shares one array, so the door only unlocks once both unlockers have been
		// entered. After the first Enter it is still locked.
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
		GameObject secret = Go(null, "Secret");
		Kids(secret, typeof(SpriteRenderer), "Sprite", "EntryPoint");
		// isUnlockable makes the transition hidden: after the load its sprite is off, and entering
		// it does not make it the last transition taken.
		var transition = On(Add<Transition>(secret, "isUnlockable", true));
		var unlocker = Unlocker("U3", transition, KeyUse.None);
		Raise("GameStateLoaded");
		var sprite = transition.GetComponentInChildren<SpriteRenderer>();
		Assert.False(sprite.enabled);
		Enter(transition);
		Assert.NotSame(transition, Transition.LastTransition);

		Enter(unlocker);
		// 70 frames let the unlocker reveal the transition, save Secret and turn its sprite on.
		Frames(70);
		Assert.True(WorldState.Get("Secret"));
		Assert.True(sprite.enabled);
	}

	static UnlockerTorch Torch(string name, Lock target, UnlockerTorch[] group)
	{
		GameObject go = Go(null, name);
		Torch(go);
		return On(Add<UnlockerTorch>(go, "target", target, "torchGroup", group, "travelingToTarget", false));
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

		// One lit torch of two is not enough. 60 frames later the door is still locked, and it
		// opens only after the second torch is lit.
		group[0].Lite();
		Frames(60);
		Assert.False(door.Unlocked);
		group[1].Lite();
		Frames(60);
		Assert.True(door.Unlocked);

		// Torches saved lit while their door was not: they must be lit again
		WorldState.State = new() { ["T1"] = true, ["T2"] = true };
		// Called on one torch only, it leaves neither torch of the group activated, because the
		// new WorldState marks both torches lit but has no entry for DoorC.
		group[0].RestoreWorldStateIfTargetLocked();
		Assert.False(group[0].Activated || group[1].Activated);
	}

	[Theory]
	[InlineData(8, true)]
	[InlineData(7, false)]
	public void SpiritTowerOpensWithEightTinySpiritsFreed(int freed, bool opens)
	{
		Fresh();
		// Marks the freed tiny spirits under the keys NpcTiny + 0 and upward; freed = 7 sets seven
		// keys and leaves the eighth slot missing, so the door stays locked.
		for (int i = 0; i < freed; i++) WorldState.State[WorldState.NpcTiny + i] = true;
		var door = Door("DoorD");
		GameObject holder = Go(null, "Tower");
		var slots = new SpiritLockSlot[8];
		for (int i = 0; i < 8; i++)
		{
			GameObject slot = Go(holder, "Slot");
			slots[i] = On(Add<SpiritLockSlot>(slot, "spriteActive", Go(slot, "Active", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>(),
				"particleActivate", Go(slot, "ParticleActivate", typeof(ParticleSystem)).GetComponent<ParticleSystem>(), "particleMissing", Go(slot, "ParticleMissing", typeof(ParticleSystem)).GetComponent<ParticleSystem>()));
		}
		var tower = On(Add<SpiritTowerUnlocker>(holder, "spiritSlots", slots, "target", door));
		Raise("GameStateLoaded");
		Player();

		Enter(tower);
		// 300 frames at 1/60 s give the tower 5 s to run its slots.
		Frames(300);
		Assert.Equal(opens, door.Unlocked);
	}

	/// <summary>
	/// Two checkpoints, each with two torches; the first is flagged as the start. The race must be
	/// run within 2.7247 s.
	/// </summary>
	static RaceManager Race(Lock target, out RaceCheckpoint start, out RaceCheckpoint checkpoint)
	{
		var race = Add<RaceManager>(Go(null, "Race"), "target", target, "travelingToTarget", false, "duration", 2.7247f); // one music loop
		var checkpoints = new RaceCheckpoint[2];
		for (int i = 0; i < 2; i++)
		{
			GameObject go = Go(race.gameObject, "Checkpoint" + i);
			for (int t = 0; t < 2; t++) Torch(go);
			checkpoints[i] = On(go.AddComponent<RaceCheckpoint>());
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

		// A checkpoint entered before the start checkpoint is not activated.
		Enter(checkpoint);
		Assert.False(checkpoint.Activated);
		Enter(start);
		Assert.True(race.Running);
		// 60 frames at 1/60 s is 1 s, well inside 2.7247 s, so reaching the last checkpoint
		// completes the race. The door opens within the next 120 frames, and by then the ship is
		// active again.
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
		// 30 frames of 0.1 s make 3 s, past 2.7247 s: the race stops, the start turns back off,
		// and a later checkpoint entry counts for nothing.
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
		// Creates the input actions whose Move value is set below.
		PlayerInputs.Init();
		PlayerState.Crystalized = false; // the ship is free to fly
		var player = Player();
		Raise("GameLocationLoaded");
		bool fallen = false;
		player.SurfaceHandler.Fallen += () => fallen = true;
		// The 4 by 4 surface centred at x 5 spans x 3 to 7. A ship put back where it was safe ends
		// left of x 3; one that crossed or hovers ends over it or past it.
		var surface = new GameObject("Surface") { layer = layer };
		surface.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
		surface.transform.position = new Vector3(5, 0, 0);
		Frames(2);

		PlayerInputs.Controls.Gameplay.Move.SetValue(Vector2.right); // the ship flies into it
		Frames(40);
		Assert.Equal(!falls, player.Active);
		PlayerInputs.Controls.Gameplay.Move.SetValue(Vector2.zero);
		// 12 frames of 0.1 s make 1.2 s for the fall to finish and the ship to return.
		Frames(12, 0.1f);
		Assert.Equal(falls, fallen);
		Assert.True(player.Active);
		Assert.Equal(falls, player.transform.position.x < 3); // put back where it was safe, else over or past it
	}

	[Fact]
	public void EnemyOverAHoleFallsWhileTheShipIsOnABridge()
	{
		Fresh(GameState.Game);
		GlobalFx();
		PlayerInputs.Init();
		Player();
		// The 2 by 2 bridge at the origin lies under the ship. The 4 by 4 hole at x 5 lies under
		// the enemy, which is placed at its centre.
		var bridge = new GameObject("Bridge") { layer = 25 }; // under the ship
		bridge.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		var hole = new GameObject("Hole") { layer = 16 };
		hole.AddComponent<BoxCollider2D>().size = new Vector2(4, 4);
		hole.transform.position = new Vector3(5, 0, 0);
		var enemy = Enemy<Enemy>("EnemyS1T1");
		enemy.transform.position = hole.transform.position;
		GameObject surface = Go(enemy.gameObject, "Surface", typeof(SurfaceHandler), typeof(CircleCollider2D));
		// The enemy's SurfaceHandler tests its own circle collider against the hole.
		Set(surface.GetComponent<SurfaceHandler>(), "surfaceColliders", new Collider2D[] { surface.GetComponent<Collider2D>() });
		On(enemy);
		Loaded(); // which sends the ship's allies away
		enemy.SetActive(true);
		Frames(5);
		Assert.False(enemy.Active || enemy.ColliderHit.enabled); // it falls
	}

	static Enemy Enemy(Transform encounter)
	{
		var enemy = Enemy<Enemy>("Enemy");
		// worldPositionStays false keeps the enemy's local position inside the encounter.
		enemy.transform.SetParent(encounter, false);
		return On(enemy);
	}

	[Fact]
	public void ClosedEncounterShutsItsDoorsUntilItsEnemiesAreDestroyedThenSaves()
	{
		Fresh(GameState.Game);
		GlobalFx();
		var encounter = Go(null, "EncounterX", typeof(BoxCollider2D)).AddComponent<EncounterClose>();
		var door = Door("DoorE", encounter.gameObject);
		var enemies = new[] { Enemy(encounter.transform), Enemy(encounter.transform) };
		On(encounter);
		Player(); // before the load, which sends its allies away
		Loaded();

		var tremor = On(Go(null, "Tremor").AddComponent<EarthTremorFx>());
		UnityEngine.Object.Destroy(tremor.gameObject); // its scene unloaded before the encounter begins

		Enter(encounter);
		Frames(60);
		// The destroyed tremor's handler must no longer be in EncounterClose.StaticBegun once the
		// encounter has begun.
		AssertLeft(typeof(EncounterClose), "StaticBegun", tremor);
		Assert.Same(encounter, EncounterClose.Current);
		// A shut door's lower sprite is 2.1 high.
		Assert.Equal(2.1f, door.SpriteUnder.size.y, 3);
		// The first kill leaves the encounter running. The second ends it, clears Current and
		// saves EncounterX.
		enemies[0].Destroyable.GetDestroyed();
		Assert.True(encounter.Begun);
		enemies[1].Destroyable.GetDestroyed();
		Assert.True(encounter.Done && !encounter.Begun);
		Assert.Null(EncounterClose.Current);
		Assert.True(WorldState.Get("EncounterX"));
	}

	[Fact]
	public void HiddenEncounterKeepsItsEnemiesHiddenUntilThePlayerComesIn()
	{
		Fresh(GameState.Game);
		GlobalFx();
		var encounter = Go(null, "EncounterH", typeof(BoxCollider2D)).AddComponent<EncounterHidden>();
		Enemy enemy = Enemy(encounter.transform);
		On(encounter);
		Player player = Player();
		Loaded();
		Frames();
		Assert.False(enemy.gameObject.activeSelf);
		// A respawn alone must not show the hidden enemy; only entering the encounter does.
		player.Restore(false); // a respawn
		Frames();
		Assert.False(enemy.gameObject.activeSelf);

		Enter(encounter);
		Frames(60);
		Assert.True(enemy.gameObject.activeSelf && enemy.Active);
	}

	// A location scene: its location holding a doorway to another location
	static void LocationScene(string name, int index, string destination, Vector3 at) => SceneManager.Register(name, index, () =>
	{
		// Each registered scene builds its location with one doorway to destination, a door 200
		// units to the right of it, and a rubble.
		var go = Scenes.Location(name);
		GameObject elements = go.transform.Find("Elements").gameObject, doorway = Go(elements, "Doorway");
		Go(doorway, "EntryPoint", typeof(SpriteRenderer));
		doorway.transform.position = at;
		On(Add<Transition>(doorway, "destinationLocation", destination, "direction", CA.Vector4D.Up, "biomeTrigger", Biome.Cave));
		Door("Far", elements).transform.position = at + new Vector3(200, 0, 0);
		Set(Go<Deactivable>(elements, "Rubble"), "isDestroyable", true); // flagged destroyable, with no destroyable
		On(go);
	});

	[Fact]
	public void TransitionTakesThePlayerToItsTargetInTheOtherLocation()
	{
		Fresh();
		GlobalFx();
		PostProcess();
		Scenes.Biomes();
		On(Hud());
		// The Overworld doorway is at (0, 5) and leads to the Cave; the Cave doorway is at (100,
		// 0) and leads back.
		LocationScene("Overworld", 50, "Cave", new Vector3(0, 5, 0));
		LocationScene("Cave", 51, "Overworld", new Vector3(100, 0, 0));
		SceneManager.LoadSceneAsync("Overworld", LoadSceneMode.Additive);
		SceneManager.LoadSceneAsync("Cave", LoadSceneMode.Additive);
		// 8 frames let both additive loads finish before the ship is built.
		Frames(8);
		GameManager.State = GameState.Game;
		var player = Player();
		Raise("GameLocationLoaded");
		LocationManager.SetLocation("Overworld");
		Frames(60);
		var overworld = LocationManager.AllLocationsLoaded["Overworld"].Elements;
		Assert.True(overworld.Find("Doorway").gameObject.activeSelf);
		Assert.False(overworld.Find("Far").gameObject.activeSelf); // too far from the camera

		// Transitions are keyed by source, " > ", destination, then an index, as in "Overworld >
		// Cave_0".
		Enter(LocationManager.TransitionsLoaded["Overworld > Cave_0"], player.ColliderHit);
		// 60 frames of 0.1 s give 6 s for the switch of location.
		Frames(60, 0.1f);
		Assert.Equal("Cave", LocationManager.Current.Id);
		Assert.Equal("Cave", PlayerState.CurrLocation);
		// The ship arrives 2.1 below the Cave doorway at (100, 0).
		Assert.Equal(new Vector2(100, -2.1f), (Vector2)player.transform.position);
		Assert.False(overworld.Find("Doorway").gameObject.activeSelf);
		Assert.True(LocationManager.AllLocationsLoaded["Cave"].Elements.Find("Doorway").gameObject.activeSelf);
		Assert.True(player.Active);
	}
}
