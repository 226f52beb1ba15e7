using System;
using System.Collections;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Rendering.Universal;

// The objects the tests build, as the scenes hold them and the inspector sets them.
static class Scene
{
	/// <summary>
	/// Static members are included so a Type can stand for its statics. DeclaredOnly is used
	/// because Member visits each base type in turn.
	/// </summary>
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static MemberInfo Member(object o, string name)
	{
		// A Type means its own static members. Walking the base types finds private members
		// declared on a base class, which a plain lookup on the derived type skips.
		for (Type t = o as Type ?? o.GetType(); t != null; t = t.BaseType)
			if (((MemberInfo)t.GetField(name, Any) ?? t.GetProperty(name, Any)) is MemberInfo m) return m;
		// A misspelt name fails the test here instead of being ignored.
		throw new MissingMemberException(o.ToString(), name);
	}

	static object Target(object o) => o is Type ? null : o;

	// Sets fields (or properties) as the inspector does: name, value, name, value... On a Type, its static ones.
	public static T Set<T>(T o, params object[] fields)
	{
		// Arguments come in name, value pairs. An odd count throws on the missing value.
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
		// A child keeps its local place under the parent. A root is made inactive so that Awake
		// waits for On.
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

	/// <summary>
	/// Activates the whole GameObject, so the Awake of every component runs here.
	/// </summary>
	public static T On<T>(T o) where T : UnityEngine.Object
	{
		(o as GameObject ?? ((Component)(object)o).gameObject).SetActive(true);
		return o;
	}

	// Raises one of GameManager's load events, as its load coroutines do.
	public static void Raise(string gameEvent) => Get<Action>(typeof(GameManager), gameEvent)?.Invoke();

	// What GameManager raises once a save is loaded: the location loaded, then the state.
	public static void Loaded()
	{
		// The location is raised before the state.
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
	}

	// A launch of the game: no screen open, no input handler left from an earlier run, no location loaded, the first scene.
	public static void Launch()
	{
		UIManager.CurrentScreen = null;
		// Only the static delegates declared on PlayerInputs are cleared, so handlers from an
		// earlier test never fire.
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
		// A disabled component still gets Awake on activation but never Start.
		gm.enabled = false;
		return On(gm);
	}

	// The camera rig: CameraManager > Tweenable > Camera.
	public static CameraManager Cam()
	{
		// A second call returns the existing rig.
		if (CameraManager.Instance) return CameraManager.Instance;
		GameObject cam = Go(null, "CameraManager");
		Go(Go(cam, "Tweenable"), "Camera", typeof(Camera));
		// Added after its children exist, so its Awake finds them.
		return On(cam.AddComponent<CameraManager>());
	}

	// The post-processing volume with every effect of the profile.
	public static void PostProcess()
	{
		GameObject post = Go(null, "PostProcess", typeof(UnityEngine.Rendering.Volume));
		// Creates every VolumeComponent type in Bloom's assembly.
		foreach (Type t in typeof(Bloom).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(UnityEngine.Rendering.VolumeComponent))))
			post.GetComponent<UnityEngine.Rendering.Volume>().profile.components.Add((UnityEngine.Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		On(post.AddComponent<PostProcessManager>());
	}

	// The bullet and bomb pools EmissionPools makes, without its pre-warming.
	public static void Pools()
	{
		var holder = new GameObject("EmissionPools").transform;
		// Cleared first because Add throws on a bullet that is already a key. This includes one
		// listed in two of these lists.
		EmissionPools.BulletPools.Clear();
		foreach (Bullet b in PlayerData.BulletAllyTypes.Concat(PlayerData.BulletTypes).Concat(EnemyData.BulletTypes))
			EmissionPools.BulletPools.Add(b, new Pool<Bullet>(b, b.name, holder));
		// The bomb pools are reached through their field, by reflection.
		var bombs = Get<IDictionary>(typeof(EmissionPools), "bombPools");
		bombs.Clear();
		foreach (Bomb b in PlayerData.BombTypes) bombs.Add(b, new Pool<Bomb>(b, b.name, holder));
	}

	// Fx of the global objects, its drops and debris lying until picked up if asked (else collected at their end).
	public static Fx GlobalFx(bool lie = false)
	{
		GameObject prefabs = Go(null, "Prefabs");
		Fx fx = Scenes.Fx(prefabs);
		if (lie) foreach (MiniParticle p in prefabs.GetComponentsInChildren<MiniParticle>(true)) Set(p, "duration", -1f);
		return fx;
	}

	// The HUD (its trap overlays and views; inactive) and the text message screen, as UIManager holds them.
	public static HUD Hud()
	{
		GameObject go = Go(null, "HUD", typeof(RectTransform), typeof(CanvasGroup));
		Set(typeof(UIManager), "HUD", Scenes.Wire(go.AddComponent<HUD>()));
		GameObject msg = Go(null, "TextMessage");
		Set(typeof(UIManager), "TextMessage", Scenes.Wire(Add<TextMessage>(msg, "text", msg.AddComponent<TMPro.TextMeshProUGUI>(), "canvas", msg.AddComponent<CanvasGroup>())));
		// Only the message screen is activated. The HUD stays inactive.
		On(msg);
		return go.GetComponent<HUD>();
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
		// AIRotable takes the place of Rotable. It is not added beside it.
		if (!ais.Contains(typeof(AIRotable))) go.AddComponent<Rotable>();
		foreach (Type t in ais) go.AddComponent(t);
		return go.GetComponent<T>();
	}

	// An NPC of the given kind standing at the given place (inactive), turning, its sprite under "Tweenable".
	public static T Npc<T>(NpcIds id, Vector3 at, params object[] fields) where T : Npc
	{
		GameObject go = Go(id.ToString(), at, typeof(Rotable));
		Go(Go(go, "Tweenable"), "Sprite", typeof(SpriteRenderer));
		// The id is set before the other fields, so a field can still override it.
		return Set(Add<T>(go, "id", id), fields);
	}

	// The player's ship of the cave, awake; its ally's copy gets the stun particle that Fx loads.
	public static Player BuildPlayer()
	{
		// This must be set before Scenes.Player builds the ship, or the ally's copy lacks it.
		Set(typeof(Fx), "particleStunned", Resources.Load<ParticleSystem>("ParticleStun"));
		return Scenes.Player();
	}
}
