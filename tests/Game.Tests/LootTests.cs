using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using Xunit;

public class LootTests : GameTest
{
	// Adds an object under parent (or inactive at the root, so that fields can be set before Awake), with components.
	static GameObject Add(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent.transform, false); else go.SetActive(false);
		foreach (Type t in types) Blank(go.AddComponent(t));
		return go;
	}

	// As a scene holds them: serialized strings, arrays, lists and plain classes are never null.
	static void Blank(object o)
	{
		for (Type t = o.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.GetValue(o) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
					f.SetValue(o, f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0) : f.FieldType.IsInterface || f.FieldType.IsAbstract || f.FieldType.IsGenericTypeDefinition ? null : Activator.CreateInstance(f.FieldType));
	}

	// Sets a serialized field as the inspector does.
	static void Set(object o, string field, object value)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new MissingFieldException(o.GetType().Name, field);
	}

	// The Fx object of the global objects, with its screens and the drop and debris prefabs of its pools.
	static void BuildFx()
	{
		GameObject fx = Add(null, "Fx", typeof(Fx));
		Add(fx, "BlackScreen", typeof(UnityEngine.UI.Image));
		Add(fx, "WhiteScreen", typeof(UnityEngine.UI.Image));
		foreach ((string field, Drop.Type type) in new[] { ("crystalEnergy", Drop.Type.CrystalEnergy), ("crystapHp", Drop.Type.CrystalHp), ("crystalSuper", Drop.Type.CrystalSuper), ("crystalXp", Drop.Type.CrystalXp) })
		{
			GameObject drop = Add(null, type.ToString(), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MiniParticle), typeof(Drop));
			Add(drop, "Shadow", typeof(SpriteRenderer));
			Add(drop, "Sprite", typeof(SpriteRenderer), typeof(Bounce));
			Set(drop.GetComponent<Drop>(), "type", type);
			Set(fx.GetComponent<Fx>(), field, drop.GetComponent<Drop>());
		}
		GameObject debris = Add(null, "Debris", typeof(MiniParticle));
		foreach (string field in new[] { "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" })
			Set(fx.GetComponent<Fx>(), field, debris.GetComponent<MiniParticle>());
		fx.SetActive(true);
	}

	static Player BuildPlayer()
	{
		GameObject p = Add(null, "Player", typeof(Player), typeof(Rigidbody2D), typeof(Destroyable), typeof(Movable), typeof(Rotable), typeof(PlayerView), typeof(PlayerEmote),
			typeof(PlayerPowers), typeof(PlayerWeapon), typeof(PlayerControl), typeof(PlayerUpgradeView));
		p.tag = "Player";
		Add(p, "ColliderHit", typeof(CircleCollider2D)).tag = "Player";
		Add(Add(Add(p, "Tweenable"), "TweenableWobble"), "Sprite", typeof(SpriteRenderer), typeof(Animator));
		Add(p, "CrystalShineEffect", typeof(ShineEffect));
		foreach (string emote in new[] { "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid" }) Add(p, emote, typeof(ParticleSystem));
		foreach (string prompt in new[] { "inputPrompt", "inputPromptLiteLeft", "inputPromptLiteRight" }) Set(p.GetComponent<Player>(), prompt, Add(p, prompt, typeof(InputPrompt)).GetComponent<InputPrompt>());
		Add(p, "Surface", typeof(SurfaceHandler));
		Set(p.GetComponent<PlayerPowers>(), "prefabAlly", Add(null, "Ally", typeof(NpcTinyAlly)).GetComponent<NpcTinyAlly>());
		foreach (string boost in new[] { "boost1", "boost2" }) Set(p.GetComponent<PlayerUpgradeView>(), boost, Add(p, boost));
		Set(p.GetComponent<Destroyable>(), "hpMax", 3);
		Set(p.GetComponent<Destroyable>(), "getHitBy", new[] { "Enemy" });
		p.SetActive(true);
		return p.GetComponent<Player>();
	}

	// Raises one of GameManager's load events, as its load coroutines do.
	static void Raise(string gameEvent) => ((Action)typeof(GameManager).GetField(gameEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke();

	static Player player;

	// A new game: fresh state, the game manager, a loaded cave with two checkpoints, the player.
	static System.Diagnostics.Stopwatch sw = System.Diagnostics.Stopwatch.StartNew();
	static void T(string what) { System.IO.File.AppendAllText("/tmp/t3/time.txt", what + " " + sw.ElapsedMilliseconds + "\n"); sw.Restart(); }
	static void NewGame()
	{
		T("start");
		SaveManager.LoadSlot();
		T("load");
		BuildFx();
		GameObject cam = Add(null, "CameraManager", typeof(CameraManager));
		Add(Add(cam, "Tweenable"), "Camera", typeof(Camera));
		cam.SetActive(true);
		GameObject post = Add(null, "PostProcess", typeof(UnityEngine.Rendering.Volume), typeof(PostProcessManager));
		foreach (Type t in new[] { typeof(Bloom), typeof(LensDistortion), typeof(Vignette), typeof(ColorAdjustments), typeof(ChromaticAberration), typeof(WhiteBalance), typeof(ShadowsMidtonesHighlights) })
			post.GetComponent<UnityEngine.Rendering.Volume>().profile.components.Add((UnityEngine.Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		post.SetActive(true);
		GameObject hud = Add(null, "HUD", typeof(RectTransform), typeof(CanvasGroup), typeof(HUD));
		foreach (string trap in new[] { "TrapBlur", "TrapSpikes", "TrapShadow" }) Set(hud.GetComponent<HUD>(), trap, Add(hud, trap, typeof(UnityEngine.UI.Image)).GetComponent<UnityEngine.UI.Image>());
		hud.SetActive(true);
		typeof(UIManager).GetProperty("HUD").SetValue(null, hud.GetComponent<HUD>());
		typeof(UIManager).GetProperty("TextMessage").SetValue(null, Add(null, "TextMessage", typeof(TextMessage)).GetComponent<TextMessage>());
		Add(null, "Lights", typeof(Light2D), typeof(LightManager)).SetActive(true);
		GameObject ambient = Add(null, "ParticlesAmbient", typeof(ParticlesAmbientManager));
		foreach (string dungeon in new[] { "Dungeon2", "Dungeon5", "Dungeon5EarthQuake" }) Add(ambient, dungeon, typeof(ParticleSystem));
		ambient.SetActive(true);
		Add(null, "PlaylistController", typeof(DarkTonic.MasterAudio.PlaylistController)).SetActive(true);
		T("fx");
		GameObject gm = Add(null, "GameManager", typeof(GameManager));
		gm.GetComponent<GameManager>().enabled = false;
		gm.SetActive(true);
		GameManager.State = GameState.Game;
		LocationManager.AllLocationsLoaded.Clear();
		GameObject cave = Add(null, "Cave", typeof(ActivationManager), typeof(Location));
		foreach (string child in new[] { "Elements", "Decoration" }) Add(cave, child);
		GameObject encounters = Add(cave, "Encounters");
		foreach (string child in new[] { "Open", "Close", "Hidden" }) Add(encounters, child);
		for (int i = 0; i < 2; i++) Add(Add(cave, "CaveCheckpoint" + i, typeof(Checkpoint)), "ParticleActivate", typeof(ParticleSystem)).transform.parent.position = new Vector3(5 * i, 7 * i);
		cave.SetActive(true);
		T("cave");
		player = BuildPlayer();
		T("player");
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
		T("raised");
	}

	static Enemy BuildEnemy()
	{
		GameObject e = Add(null, "Enemy", typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Destroyable), typeof(Enemy));
		e.tag = "Enemy";
		Add(e, "Sprite", typeof(SpriteRenderer));
		Set(e.GetComponent<Destroyable>(), "hpMax", 2);
		Set(e.GetComponent<Destroyable>(), "getHitBy", new[] { "PlayerEmission" });
		e.SetActive(true);
		return e.GetComponent<Enemy>();
	}

	// The player's ship touches the object, as the physics engine reports it.
	static void Touch(Component target) => Engine.SendMessage(target.gameObject, "OnTriggerEnter2D", player.ColliderHit);
	static void Collide(Component target) => Engine.SendMessage(target.gameObject, "OnCollisionEnter2D", new Collision2D { collider = player.ColliderHit });

	[Fact]
	public void HitToDeathRespawnsAtTheCheckpointEntered()
	{
		NewGame();
		GameManager gm = GameManager.Instance;

		Player.Restored += (Action)Delegate.CreateDelegate(typeof(Action), gm, "SetPlayerOnRespawn");
		Checkpoint checkpoint = LocationManager.AllLocationsLoaded["Cave"].Checkpoints[1];
		Touch(checkpoint);
		Assert.Equal("CaveCheckpoint1", PlayerState.CurrCheckpoint);
		Enemy enemy = BuildEnemy();
		Collide(enemy);
		Assert.Equal(player.Destroyable.HpMax - 1, player.Destroyable.HpCurr);
		PlayerState.GameStats[GameStatsId.PlayerDeath] = 1;
		Collide(enemy); Collide(enemy);
		Assert.True(player.Destroyable.IsDestroyed);
		Frames(300);
		Assert.Equal(checkpoint.transform.position, player.transform.position);
		Assert.False(player.Destroyable.IsDestroyed);
		Assert.Equal(player.Destroyable.HpMax, player.Destroyable.HpCurr);
	}
}
