using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;

// The objects the tests build, as the scenes hold them and the inspector sets them.
static class Scene
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static MemberInfo Member(object o, string name)
	{
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
			if (((MemberInfo)t.GetField(name, Any) ?? t.GetProperty(name, Any)) is MemberInfo m) return m;
		throw new MissingMemberException(o.ToString(), name);
	}

	static object Target(object o) => o is Type ? null : o;

	// Sets fields (or properties) as the inspector does: name, value, name, value... On a Type, its static ones.
	public static T Set<T>(T o, params object[] fields)
	{
		for (int i = 0; i < fields.Length; i += 2)
			if (Member(o, (string)fields[i]) is FieldInfo f) f.SetValue(Target(o), fields[i + 1]);
			else ((PropertyInfo)Member(o, (string)fields[i])).SetValue(Target(o), fields[i + 1]);
		return o;
	}

	public static T Get<T>(object o, string name) =>
		(T)(Member(o, name) is FieldInfo f ? f.GetValue(Target(o)) : ((PropertyInfo)Member(o, name)).GetValue(Target(o)));

	// A new object with components: under parent (at its place), or at the root inactive, so that fields are set before Awake.
	public static GameObject Go(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent) go.transform.SetParent(parent.transform, false); else go.SetActive(false);
		foreach (Type t in components) go.AddComponent(t);
		return go;
	}

	public static T Go<T>(GameObject parent, string name) where T : Component => Go(parent, name, typeof(T)).GetComponent<T>();

	// A new object at the root, inactive, at the given place.
	public static GameObject Go(string name, Vector3 position, params Type[] components)
	{
		GameObject go = Go(null, name, components);
		go.transform.position = position;
		return go;
	}

	// Children with one component each.
	public static void Kids(GameObject parent, Type component, params string[] names)
	{
		foreach (string name in names) Go(parent, name, component);
	}

	public static T Add<T>(GameObject go, params object[] fields) where T : Component => Set(go.AddComponent<T>(), fields);

	public static T On<T>(T o) where T : UnityEngine.Object
	{
		(o as GameObject ?? ((Component)(object)o).gameObject).SetActive(true);
		return o;
	}

	// Gives each unset object field of the component a child of its own, named as the field.
	public static T Wire<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Any & ~BindingFlags.Static))
				if (f.GetValue(c) as UnityEngine.Object == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				{
					Type type = f.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : f.FieldType;
					GameObject go = Go(c.gameObject, f.Name, type == typeof(GameObject) || type == typeof(Transform) ? new Type[0] : new[] { type });
					f.SetValue(c, type == typeof(GameObject) ? go : go.GetComponent(type));
				}
		return c;
	}

	// Raises one of GameManager's load events, as its load coroutines do.
	public static void Raise(string gameEvent) => Get<Action>(typeof(GameManager), gameEvent)?.Invoke();

	// What GameManager raises once a save is loaded: the location loaded, then the state.
	public static void Loaded()
	{
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
	}

	// A launch of the game: no screen open, no input handler left from an earlier run, no location loaded, the first scene.
	public static void Launch()
	{
		UIManager.CurrentScreen = null;
		foreach (FieldInfo f in typeof(PlayerInputs).GetFields(BindingFlags.Static | BindingFlags.NonPublic))
			if (typeof(Delegate).IsAssignableFrom(f.FieldType)) f.SetValue(null, null);
		LocationManager.AllLocationsLoaded.Clear();
		Scenes.Start();
	}

	// The GameManager of the global objects, awake but not started (it would boot the whole game), saving off unless asked.
	public static GameManager Manager(bool save = false, BuildSettings settings = null)
	{
		GameObject go = Go(null, "GameManager");
		var gm = Add<GameManager>(go, "gameBuilder", Set(ScriptableObject.CreateInstance<GameBuilder>(), "buildSettings", settings ?? new BuildSettings()), "saveGame", save);
		gm.enabled = false;
		return On(gm);
	}

	// The camera rig: CameraManager > Tweenable > Camera.
	public static CameraManager Cam()
	{
		if (CameraManager.Instance) return CameraManager.Instance;
		GameObject cam = Go(null, "CameraManager");
		Go(Go(cam, "Tweenable"), "Camera", typeof(Camera));
		return On(cam.AddComponent<CameraManager>());
	}

	// The post-processing volume with every effect of the profile.
	public static void PostProcess()
	{
		GameObject post = Go(null, "PostProcess", typeof(UnityEngine.Rendering.Volume));
		foreach (Type t in typeof(Bloom).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(UnityEngine.Rendering.VolumeComponent))))
			post.GetComponent<UnityEngine.Rendering.Volume>().profile.components.Add((UnityEngine.Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		On(post.AddComponent<PostProcessManager>());
	}

	// The bullet and bomb pools EmissionPools makes, without its pre-warming.
	public static void Pools()
	{
		var holder = new GameObject("EmissionPools").transform;
		EmissionPools.BulletPools.Clear();
		foreach (Bullet b in PlayerData.BulletAllyTypes.Concat(PlayerData.BulletTypes).Concat(EnemyData.BulletTypes))
			EmissionPools.BulletPools.Add(b, new Pool<Bullet>(b, b.name, holder));
		var bombs = Get<IDictionary>(typeof(EmissionPools), "bombPools");
		bombs.Clear();
		foreach (Bomb b in PlayerData.BombTypes) bombs.Add(b, new Pool<Bomb>(b, b.name, holder));
	}

	// The sound device and the music's playlist controller, with the game's sound groups.
	public static PlaylistController Audio()
	{
		new GameObject("MasterAudio").AddComponent<MasterAudio>();
		MasterAudio.RegisterGroups(Enum.GetNames(typeof(Sfx)));
		return new GameObject(Music.PlaylistControler).AddComponent<PlaylistController>();
	}

	// A bouncing particle prefab (inactive, as pools keep them).
	static GameObject Particle(bool lie, string name, params Type[] components)
	{
		GameObject go = Go(null, name, typeof(Rigidbody2D), typeof(CircleCollider2D));
		if (lie) Add<MiniParticle>(go, "duration", -1f); else go.AddComponent<MiniParticle>();
		foreach (Type t in components) go.AddComponent(t);
		Go(go, "Shadow", typeof(SpriteRenderer));
		Go(go, "Sprite", typeof(SpriteRenderer), typeof(Bounce));
		return go;
	}

	// Fx with its screens and the drop and debris prefabs of its pools (lying until picked up if asked, else collected at their end).
	public static Fx GlobalFx(bool lie = false)
	{
		GameObject go = Go(null, "Fx");
		Kids(go, typeof(Image), "BlackScreen", "WhiteScreen");
		var fx = go.AddComponent<Fx>();
		foreach ((string field, Drop.Type type) in new[] { ("crystalEnergy", Drop.Type.CrystalEnergy), ("crystapHp", Drop.Type.CrystalHp), ("crystalSuper", Drop.Type.CrystalSuper), ("crystalXp", Drop.Type.CrystalXp) })
			Set(fx, field, Set(Particle(lie, type.ToString(), typeof(Drop)).GetComponent<Drop>(), "type", type, "speedLimits", new Couple(20, 20)));
		var debris = Particle(lie, "Debris").GetComponent<MiniParticle>();
		foreach (string field in new[] { "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" })
			Set(fx, field, debris);
		return On(fx);
	}

	// The HUD (its trap overlays and views; inactive) and the text message screen, as UIManager holds them.
	public static HUD Hud()
	{
		GameObject go = Go(null, "HUD", typeof(RectTransform), typeof(CanvasGroup));
		Set(typeof(UIManager), "HUD", Wire(go.AddComponent<HUD>()));
		GameObject msg = Go(null, "TextMessage");
		Set(typeof(UIManager), "TextMessage", Wire(Add<TextMessage>(msg, "text", msg.AddComponent<TMPro.TextMeshProUGUI>(), "canvas", msg.AddComponent<CanvasGroup>())));
		On(msg);
		return go.GetComponent<HUD>();
	}

	// The biome's global lights (one per biome) and ambient particles.
	public static void Biomes()
	{
		GameObject lights = Go(null, "Lights", typeof(Light2D));
		Go(lights, "Overworld1");
		Go(lights, "Cave1");
		On(lights.AddComponent<LightManager>());
		GameObject ambient = Go(null, "ParticlesAmbient");
		Kids(ambient, typeof(ParticleSystem), "Overworld", "Cave", "Dungeon2", "Dungeon5", "Dungeon5EarthQuake");
		On(ambient.AddComponent<ParticlesAmbientManager>());
	}

	// A location as its scene holds it (inactive): the objects ActivationManager gathers, then Location.
	public static GameObject Location(string name, params Type[] components)
	{
		GameObject go = Go(null, name, components);
		Kids(go, typeof(Transform), "Elements", "Decoration");
		Kids(Go(go, "Encounters"), typeof(Transform), "Open", "Close", "Hidden");
		go.AddComponent<ActivationManager>();
		go.AddComponent<global::Location>();
		return go;
	}

	// A location's checkpoints, 5 right and 7 up from each other.
	public static void Checkpoints(GameObject location, int count)
	{
		for (int i = 0; i < count; i++) Go(Go(location, location.name + "Checkpoint" + i, typeof(Checkpoint)), "ParticleActivate", typeof(ParticleSystem)).transform.parent.position = new Vector3(5 * i, 7 * i);
	}

	// A ship's body: what Movable and Rotable need.
	public static GameObject Ship(GameObject go)
	{
		go.AddComponent<Rigidbody2D>();
		Go(go, "Sprite", typeof(SpriteRenderer));
		var movable = go.AddComponent<Movable>();
		foreach (string m in new[] { "baseMove", "boostMove", "waterMove" })
			Set(movable, m, new MoveDataStru { speedMax = 10, acceleration = 5, dashForce = 30 });
		Set(go.AddComponent<Rotable>(), "rotateSpeed", 10f);
		return go;
	}

	// An enemy as the scene holds it (inactive): on the Enemy layer, sprite under "Tweenable", one emitter under "Weapons", 2 hp, hit by the player's bullets.
	public static T Enemy<T>(string name, params Type[] ais) where T : Enemy
	{
		GameObject go = Go(null, name, typeof(Rigidbody2D), typeof(CircleCollider2D));
		go.tag = "Enemy";
		go.layer = (int)SRLayers.Enemy;
		Go(Go(go, "Tweenable"), "Sprite", typeof(SpriteRenderer));
		Go(Go(go, "Weapons"), "Emitter", typeof(BulletEmitter));
		Add<Destroyable>(go, "hpMax", 2, "getHitBy", new[] { "PlayerEmission" });
		go.AddComponent<T>();
		if (!ais.Contains(typeof(AIRotable))) go.AddComponent<Rotable>();
		foreach (Type t in ais) go.AddComponent(t);
		return go.GetComponent<T>();
	}

	// An NPC of the given kind standing at the given place (inactive), turning, its sprite under "Tweenable".
	public static T Npc<T>(NpcIds id, Vector3 at, params object[] fields) where T : Npc
	{
		GameObject go = Go(id.ToString(), at, typeof(Rotable));
		Go(Go(go, "Tweenable"), "Sprite", typeof(SpriteRenderer));
		return Set(Add<T>(go, "id", id), fields);
	}

	public static EmitterGroup Gun(GameObject parent, string name) => new EmitterGroup { Emitters = new[] { Go(parent, name).AddComponent<BulletEmitter>() } };

	// The player's ship with all its parts and its ally's prefab, awake.
	public static Player BuildPlayer()
	{
		GameObject go = Ship(Go(null, "Player", typeof(Player))); // Player first: the ShipBehaviour its parts look up
		go.tag = "Player";
		Set(Go(go, "ColliderHit", typeof(CircleCollider2D)), "tag", "Player", "layer", (int)SRLayers.PlayerHitbox);
		Transform sprite = go.transform.Find("Sprite");
		sprite.SetParent(Go(Go(go, "Tweenable"), "TweenableWobble").transform, false);
		sprite.gameObject.AddComponent<Animator>();
		Go(go, "Effects");
		Go(go, "SpiritDashTrail", typeof(TrailRenderer));
		GameObject surface = Go(go, "Surface", typeof(SurfaceHandler), typeof(CircleCollider2D));
		Set(surface.GetComponent<SurfaceHandler>(), "surfaceColliders", new Collider2D[] { surface.GetComponent<Collider2D>() });
		GameObject weapons = Go(go, "Weapons");
		Add<Destroyable>(go, "getHitBy", new[] { "EnemyEmission" });
		Set(go.GetComponent<Movable>(), "dashDuration", .3f, "dashCooldown", .5f);
		Wire(go.AddComponent<PlayerView>());
		Kids(go, typeof(ParticleSystem), "SpiritDashParticles", "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid");
		Go(go, "CrystalShineEffect", typeof(ShineEffect));
		go.AddComponent<PlayerEmote>();

		// The ally prefab, active under an inactive holder as an asset is; its copy gets the stun particle that Fx loads.
		Set(typeof(Fx), "particleStunned", Resources.Load<ParticleSystem>("ParticleStun"));
		GameObject ally = Ship(Go(Go(null, "Prefabs"), "TinyAlly"));
		Kids(ally, typeof(ParticleSystem), "TinySpiritAppear", "TinySpiritDisappear");
		ally.AddComponent<SoundLoopPlayer>();
		var tiny = Add<NpcTinyAlly>(ally, "mainGun", Enumerable.Range(0, 4).Select(i => Gun(ally, "Gun" + i)).ToArray(), "bulletPrefab", PlayerData.BulletAllyTypes[0], "speedFollowPlayer", 8f);
		Add<PlayerPowers>(go, "prefabAlly", tiny);

		Add<PlayerWeapon>(go, "mainGun", Enumerable.Range(0, 5).Select(i => Gun(weapons, "Gun" + i)).ToArray(), "supershotExtra", new[] { Gun(weapons, "Extra") },
			"bulletPrefab", PlayerData.BulletTypes[0], "bulletPrefabSupershotExtra", PlayerData.BulletTypes[2]);
		go.AddComponent<PlayerControl>();
		Wire(go.AddComponent<PlayerLevelUpView>());
		Wire(go.AddComponent<PlayerEnergyUpView>());
		Wire(go.AddComponent<PlayerUpgradeView>());
		return On(Wire(go.GetComponent<Player>()));
	}
}
