using SY;
using CA;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.Rendering.Universal;
using Xunit;

// Jobs 7-9 and 25: fly the ship, shoot, powers, input devices and prompts.
public class PlayerShipTests : GameTest
{
	const BindingFlags Any = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static FieldInfo Field(Type type, string name)
	{
		for (Type t = type; ; t = t.BaseType)
			if (t.GetField(name, Any) is FieldInfo f) return f;
	}

	static object Set(object o, string field, object value)
	{
		Field(o.GetType(), field).SetValue(o, value);
		return value;
	}

	static GameObject Inactive(string name)
	{
		var go = new GameObject(name);
		go.SetActive(false);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		foreach (Type c in components) go.AddComponent(c);
		return go;
	}

	// Gives every empty object field of a view its own child, as the prefab's inspector would.
	static T Fill<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(Any))
				if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) && f.IsDefined(typeof(SerializeField)))
				{
					GameObject go = Child(c.gameObject, f.Name);
					f.SetValue(c, f.FieldType == typeof(GameObject) ? go : f.FieldType == typeof(Transform) ? go.transform
						: go.AddComponent(f.FieldType.IsAbstract ? typeof(TMPro.TextMeshPro) : f.FieldType));
				}
		return c;
	}

	// A ship's body: what Movable and Rotable need.
	static GameObject Ship(GameObject parent, string name)
	{
		GameObject go = Child(parent, name, typeof(Rigidbody2D));
		Child(go, "Sprite", typeof(SpriteRenderer));
		var movable = go.AddComponent<Movable>();
		foreach (string m in new[] { "baseMove", "boostMove", "waterMove" })
			Set(movable, m, new MoveDataStru { speedMax = 10, acceleration = 5, dashForce = 30 });
		Set(movable, "trailsBoost", new TrailRenderer[0]);
		Set(go.AddComponent<Rotable>(), "rotateSpeed", 10f);
		return go;
	}

	static EmitterGroup Gun(GameObject parent, string name) => new EmitterGroup { Emitters = new[] { Child(parent, name).AddComponent<BulletEmitter>() } };

	// The game as the scene holds it while playing: GameManager (disabled: nothing loads), input actions, pools, the player ship.
	static Player BuildPlayer(params Skill[] skills)
	{
		GameObject gm = Inactive("GameManager");
		var builder = ScriptableObject.CreateInstance<GameBuilder>();
		Set(builder, "buildSettings", new BuildSettings());
		Set(gm.AddComponent<GameManager>(), "gameBuilder", builder);
		gm.GetComponent<GameManager>().enabled = gm.GetComponent<GameManager>().saveGame = false;
		gm.SetActive(true);

		GameObject cam = Inactive("CameraManager");
		Child(cam, "Camera", typeof(Camera));
		cam.AddComponent<CameraManager>();
		cam.SetActive(true);

		GameObject post = Inactive("PostProcess");
		post.AddComponent<UnityEngine.Rendering.Volume>().profile.components.AddRange(new UnityEngine.Rendering.VolumeComponent[]
			{ new Bloom(), new Vignette(), new ColorAdjustments(), new ChromaticAberration(), new WhiteBalance() });
		post.AddComponent<PostProcessManager>();
		post.SetActive(true);

		PlayerInputs.Init();
		WorldState.State = new(WorldState.Default);
		PlayerState.Skills = new(PlayerState.SkillsDefault);
		foreach (Skill skill in skills) PlayerState.Skills[skill] = true;
		PlayerState.Modules = new(PlayerState.ModulesDefault);
		PlayerState.StatsLevel = new(PlayerState.StatsLevelDefault);
		PlayerState.Crystalized = false;
		PlayerState.StatsLevel[Stats.PowerBombLevel] = PlayerState.StatsLevel[Stats.PowerSlowLevel] = PlayerState.StatsLevel[Stats.PowerAllyLevel] = 1;

		// The pools EmissionPools makes, without its pre-warming.
		var pools = new GameObject("EmissionPools");
		EmissionPools.BulletPools.Clear();
		foreach (Bullet b in PlayerData.BulletAllyTypes.Concat(PlayerData.BulletTypes).Concat(EnemyData.BulletTypes))
			EmissionPools.BulletPools.Add(b, new Pool<Bullet>(b, b.name, pools.transform));
		var bombs = (System.Collections.IDictionary)Field(typeof(EmissionPools), "bombPools").GetValue(null);
		bombs.Clear();
		foreach (Bomb b in PlayerData.BombTypes) bombs.Add(b, new Pool<Bomb>(b, b.name, pools.transform));

		GameObject holder = Inactive("Level");
		GameObject go = Ship(holder, "Player");
		go.tag = "Player";
		Child(go, "ColliderHit", typeof(CircleCollider2D));
		go.transform.Find("Sprite").SetParent(Child(Child(go, "Tweenable"), "TweenableWobble").transform, false);
		Child(go, "Effects");
		Child(go, "Animator", typeof(Animator));
		Child(go, "SpiritDashTrail", typeof(TrailRenderer));
		Child(go, "Surface", typeof(SurfaceHandler));
		var weapons = Child(go, "Weapons");

		go.AddComponent<Destroyable>();
		go.GetComponent<Movable>().dashDuration = .3f;
		go.GetComponent<Movable>().dashCooldown = .5f;

		Fill(go.AddComponent<PlayerView>());
		foreach (string p in new[] { "SpiritDashParticles", "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid" })
			Child(go, p, typeof(ParticleSystem));
		Child(go, "CrystalShineEffect", typeof(ShineEffect));
		go.AddComponent<PlayerEmote>();

		// The ally prefab, active under an inactive holder as an asset is.
		GameObject ally = Ship(Inactive("Prefabs"), "TinyAlly");
		Child(ally, "TinySpiritAppear", typeof(ParticleSystem));
		Child(ally, "TinySpiritDisappear", typeof(ParticleSystem));
		ally.AddComponent<SoundLoopPlayer>();
		var tiny = ally.AddComponent<NpcTinyAlly>();
		tiny.OtherSpritesCastingShadows = new SpriteRenderer[0];
		Set(tiny, "mainGun", new[] { Gun(ally, "Gun") });
		Set(tiny, "bulletPrefab", PlayerData.BulletAllyTypes[0]);
		Set(tiny, "speedFollowPlayer", 8f);
		Field(typeof(Fx), "particleStunned").SetValue(null, Resources.Load<ParticleSystem>("ParticleStun"));
		Set(go.AddComponent<PlayerPowers>(), "prefabAlly", tiny);

		var weapon = go.AddComponent<PlayerWeapon>();
		Set(weapon, "mainGun", Enumerable.Range(0, 5).Select(i => Gun(weapons, "Gun" + i)).ToArray());
		Set(weapon, "supershotExtra", new[] { Gun(weapons, "Extra") });
		Set(weapon, "bulletPrefab", PlayerData.BulletTypes[0]);
		Set(weapon, "bulletPrefabSupershotExtra", PlayerData.BulletTypes[2]);

		go.AddComponent<PlayerControl>();
		Fill(go.AddComponent<PlayerLevelUpView>());
		Fill(go.AddComponent<PlayerEnergyUpView>());
		Fill(go.AddComponent<PlayerUpgradeView>());
		var player = go.AddComponent<Player>();
		foreach (string p in new[] { "inputPrompt", "inputPromptLiteLeft", "inputPromptLiteRight" })
			Set(player, p, Child(go, p).AddComponent<InputPrompt>());
		holder.SetActive(true);

		// What GameManager does once the save is loaded, and the restore that follows.
		player.Shadows = new List<SpriteShadow>();
		((Action)Field(typeof(GameManager), "GameStateLoaded").GetValue(null)).Invoke();
		SGTime.Init();
		GameManager.State = GameState.Game;
		Player.Energy.Restore();
		player.SetActive(true);
		return player;
	}

	static void UseGamepad()
	{
		new GameObject("DeviceManager").AddComponent<DeviceManager>();
		InputSystem.AddDevice<Gamepad>().buttonSouth.Press();
		Frames(1);
	}

	static int Active(Bullet prefab) => EmissionPools.Get(prefab).Active.Count;

	[Fact]
	public void ShipMovesWithTheMoveActionAndTurnsToIt()
	{
		Player player = BuildPlayer(Skill.Hover);
		PlayerInputs.Controls.Gameplay.Move.SetValue(new Vector2(0, 1));
		Frames(30);
		Assert.True(player.Movable.Velocity.y > PlayerStats.MoveSpeed * .8f);
		Assert.True(player.Rotable.Direction.y > .9f);
		Assert.True(player.SurfaceHandler.Water.CanOver);
		PlayerInputs.Controls.Gameplay.Boost.Press(); // without their skills
		PlayerInputs.Controls.Gameplay.Dash.Press();
		Assert.False(player.Movable.Dashing);

		PlayerInputs.Controls.Gameplay.MoveSlow.Press();
		Frames(60);
		Assert.Equal(PlayerStats.MoveSpeed / 2, player.Movable.Velocity.y, .1f);
		Assert.False(player.Movable.Boosting);
		PlayerInputs.Controls.Gameplay.Move.SetValue(Vector2.zero);
		Frames(60);
		Assert.True(player.Movable.Velocity.magnitude < .5f);
	}

	[Fact]
	public void BoostCostsEnergyThatReloadsAfterwards()
	{
		Player player = BuildPlayer(Skill.Boost);
		var boost = PlayerInputs.Controls.Gameplay.Boost;
		PlayerInputs.Controls.Gameplay.Move.SetValue(new Vector2(1, 0));
		boost.Press();
		Frames(30);
		Assert.True(player.Movable.Boosting);
		Assert.True(player.Movable.Velocity.x > PlayerStats.MoveSpeed * 1.2f);
		Assert.InRange(Player.Energy.Ratio, .7f, .8f);

		Frames(120); // 2 energy at 1 a second: runs out while still held
		Assert.True(PlayerEnergy.RanOutBoosting);
		Assert.False(player.Movable.Boosting);

		boost.Release();
		Frames(150);
		Assert.Equal(1f, Player.Energy.Ratio);
		boost.Press();
		Frames(5);
		Assert.True(player.Movable.Boosting);
	}

	[Fact]
	public void DashThrowsTheShipThenWaitsItsCooldown()
	{
		Player player = BuildPlayer(Skill.Dash);
		var dash = PlayerInputs.Controls.Gameplay.Dash;
		PlayerInputs.Controls.Gameplay.Move.SetValue(new Vector2(0, -1));
		Frames(1);
		dash.Press();
		Assert.True(player.Movable.Dashing);
		Assert.Equal(new Vector2(0, -30), player.Movable.Velocity);
		dash.Release();
		Frames(24);
		Assert.False(player.Movable.Dashing);
		dash.Press();
		dash.Release();
		Assert.False(player.Movable.Dashing);
		Frames(10);
		dash.Press();
		Assert.True(player.Movable.Dashing);
	}

	[Fact]
	public void AimingWithTheMouseShootsBulletsThatFlyAndVanish()
	{
		Player player = BuildPlayer();
		UseGamepad();
		Mouse.current.position.SetValue(new Vector2(Screen.width / 2, Screen.height)); // the mouse moves: back to keyboard and mouse, aiming up
		PlayerInputs.Controls.Gameplay.ShootMouse.Press();
		Frames(16);
		Assert.True(player.Rotable.Direction.y > .99f);
		Bullet bullet = EmissionPools.Get(PlayerData.BulletTypes[0]).Active[0];
		float y = bullet.transform.position.y;
		Frames(5);
		Assert.True(bullet.transform.position.y > y + 1f);
		PlayerInputs.Controls.Gameplay.ShootMouse.Release();
		Frames(60);
		Assert.Equal(0, Active(PlayerData.BulletTypes[0]));
	}

	[Fact]
	public void SupershotSpendsEnergyUntilItRunsOut()
	{
		Player player = BuildPlayer(Skill.Supershot);
		UseGamepad();
		PlayerInputs.Controls.Gameplay.Supershot.Press();
		Frames(20);
		Assert.True(Player.Weapon.IsSupershot);
		Assert.True(Active(PlayerData.BulletTypes[2]) > 0);
		Assert.True(Player.Energy.Ratio < 1f);
		Frames(120);
		Assert.True(PlayerEnergy.RanOutSupershoting);
		Assert.False(Player.Weapon.IsSupershot);
		Assert.True(Active(PlayerData.BulletTypes[0]) > 0);
	}

	static void UsePower(InputAction action)
	{
		action.Press();
		action.Release();
		Frames(2);
	}

	[Fact]
	public void BombPowerBlowsEnemyBulletsAwayOnceLoaded()
	{
		Player player = BuildPlayer();
		Bullet enemyBullet = EmissionPools.Get(EnemyData.BulletTypes[0]).Draw();
		enemyBullet.transform.position = player.transform.position + new Vector3(.3f, 0);
		UsePower(PlayerInputs.Controls.Gameplay.PowerBomb);
		Assert.True(enemyBullet.gameObject.activeSelf);

		Player.Powers.Reload(Power.Bomb, 1f);
		UsePower(PlayerInputs.Controls.Gameplay.PowerBomb);
		Assert.False(enemyBullet.gameObject.activeSelf);
		Assert.Equal(0f, Player.Powers.LoadRatio[Power.Bomb]);
	}

	[Fact]
	public void SlowPowerSlowsTimeForItsDuration()
	{
		BuildPlayer();
		Player.Powers.Reload(Power.Slow, 1f);
		UsePower(PlayerInputs.Controls.Gameplay.PowerSlow);
		Frames(30);
		Assert.True(Player.Powers.InSlowMo);
		Assert.True(SGTime.SlowMotionScale < 1f);
		Assert.True(Player.Instance.Movable.SpeedCoef > 1f); // the ship keeps its pace
		Frames(70, .1f);
		Assert.False(Player.Powers.InSlowMo);
		Assert.Equal(1f, SGTime.SlowMotionScale);
		Assert.Equal(1f, Player.Instance.Movable.SpeedCoef);
	}

	[Fact]
	public void AllyPowerCallsTinyWhoFollows()
	{
		Player player = BuildPlayer();
		Player.Powers.Reload(Power.Ally, 1f);
		UsePower(PlayerInputs.Controls.Gameplay.PowerAlly);
		Assert.True(Player.Powers.AllyActive);
		NpcTinyAlly tiny = UnityEngine.Object.FindObjectOfType<NpcTinyAlly>();
		tiny.transform.position = player.transform.position + new Vector3(5, 0);
		Frames(10);
		Assert.True(tiny.Movable.Velocity.x < -1f);
	}

	[Fact]
	public void FriendOnTheSecondGamepadFliesAndShoots()
	{
		BuildPlayer();
		GameObject level = Inactive("Level");
		GameObject friend = Ship(level, "Friend");
		var pf = friend.AddComponent<PlayerFriend>();
		Set(pf, "mainGun", Gun(friend, "Gun"));
		Set(pf, "bulletPrefab", PlayerData.BulletAllyTypes[0]);
		level.SetActive(true);
		InputSystem.AddDevice<Gamepad>();
		Gamepad pad = InputSystem.AddDevice<Gamepad>();
		pad.leftStick.SetValue(new Vector2(0, 1));
		pad.rightStick.SetValue(new Vector2(1, 0));
		Frames(45);
		Assert.True(pf.Movable.Velocity.y > 1f);
		Assert.True(Active(PlayerData.BulletAllyTypes[0]) > 0);
	}

	[Fact]
	public void PromptShowsTheIconOfTheDeviceInUseAndItsBinding()
	{
		PlayerInputs.Init();
		InputIconList.Init();
		GameObject prefabs = Inactive("Prefabs");
		var icons = (Dictionary<string, InputIcon>)Field(typeof(InputIconList), "icons").GetValue(InputIconList.Instance);
		foreach (string id in new[] { "XboxOneLeftTrigger", "PS4LeftTrigger", "KeyBig", "KeySmall" })
		{
			icons[id] = Fill(Child(prefabs, id).AddComponent<InputIcon>());
			Set(icons[id], "keySymbolIcons", Set(icons[id], "spritesBotToTop", new SpriteRenderer[0]));
		}
		new GameObject("DeviceManager").AddComponent<DeviceManager>();
		Gamepad pad = InputSystem.AddDevice<Gamepad>();
		Mouse.current.leftButton.Press();
		Frames(1);
		var prompt = new GameObject("Prompt").AddComponent<InputPrompt>();
		prompt.PopIn("Boost", "Boost");
		Func<InputIcon> shown = () => prompt.GetComponentInChildren<InputIcon>();
		Assert.Equal("KeyBig", shown().name);
		Assert.Equal("SPACE", ((TMPro.TMP_Text)Field(typeof(InputIcon), "keySymbolText").GetValue(shown())).text);

		int switched = 0;
		Action onSwitch = () => switched++;
		DeviceManager.SwitchedKeyboardAndGamepad += onSwitch;
		pad.leftTrigger.Press();
		Frames(2);
		DeviceManager.SwitchedKeyboardAndGamepad -= onSwitch;
		Assert.Equal(1, switched);
		Assert.Equal("XboxOneLeftTrigger", shown().name);
		DeviceManager.SetController("PS4");
		Frames(1);
		Assert.Equal("PS4LeftTrigger", shown().name);

		Keyboard.current.anyKey.Press();
		Frames(2);
		Assert.Equal("KeyBig", shown().name);
		PlayerInputs.Controls.Gameplay.Boost.ApplyBindingOverride(1, "<Keyboard>/b"); // rebound, saved, read on the next launch
		PlayerInputs.SaveCustomControls();
		PlayerInputs.Controls = null;
		PlayerInputs.Init();
		DeviceManager.InputRebinded();
		Frames(1);
		Assert.Equal(KeyboardInputId.B, InputHelper.GetInputFromAction<KeyboardInputId>("Boost"));
		Assert.Equal("KeySmall", shown().name);
	}

	[Fact]
	public void CustomCompositeScalesTheStickByTheAxis()
	{
		var composite = new CustomComposite { multiplier = 1, stick = 2, scaleFactor = 2 };
		var context = new InputBindingCompositeContext(part => part == 2 ? new Vector2(0, .5f) : .25f);
		Assert.Equal(new Vector2(0, .25f), composite.ReadValue(ref context));
	}
}
