using SY;
using CA;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

// Jobs 7-9 and 25: fly the ship, shoot, powers, input devices and prompts.
public class PlayerShipTests : GameTest
{
	static void Set(object o, string field, object value)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f != null) { f.SetValue(o, value); return; }
		}
		throw new ArgumentException(field);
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
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)) && f.IsDefined(typeof(SerializeField)))
				{
					GameObject go = Child(c.gameObject, f.Name);
					f.SetValue(c, f.FieldType == typeof(GameObject) ? go : go.AddComponent(f.FieldType.IsAbstract ? typeof(TMPro.TextMeshPro) : f.FieldType));
				}
		return c;
	}

	static BulletEmitter Emitter(GameObject parent, string name) => Child(parent, name).AddComponent<BulletEmitter>();

	static void Fire(string gameManagerEvent) => ((Delegate)typeof(GameManager).GetField(gameManagerEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.DynamicInvoke();

	// The game as the scene holds it while playing: GameManager (disabled: nothing loads), input actions, pools, the player ship.
	static Player BuildPlayer(params Skill[] skills)
	{
		var gm = new GameObject("GameManager");
		gm.SetActive(false);
		var builder = ScriptableObject.CreateInstance<GameBuilder>();
		Set(builder, "buildSettings", new BuildSettings());
		Set(gm.AddComponent<GameManager>(), "gameBuilder", builder);
		gm.GetComponent<GameManager>().enabled = gm.GetComponent<GameManager>().saveGame = false;
		gm.SetActive(true);

		var cam = new GameObject("CameraManager");
		cam.SetActive(false);
		Child(cam, "Camera", typeof(Camera));
		cam.AddComponent<CameraManager>();
		cam.SetActive(true);

		PlayerInputs.Controls = null;
		PlayerInputs.Init();
		WorldState.State = new(WorldState.Default);
		PlayerState.Skills = new(PlayerState.SkillsDefault);
		foreach (Skill skill in skills) PlayerState.Skills[skill] = true;
		PlayerState.Modules = new(PlayerState.ModulesDefault);
		PlayerState.StatsLevel = new(PlayerState.StatsLevelDefault);
		PlayerState.Crystalized = false;

		var pools = new GameObject("EmissionPools");
		EmissionPools.BulletPools.Clear();
		foreach (Bullet b in PlayerData.BulletTypes) EmissionPools.BulletPools.Add(b, new Pool<Bullet>(b, b.name, pools.transform));
		foreach (Bullet b in EnemyData.BulletTypes) EmissionPools.BulletPools.Add(b, new Pool<Bullet>(b, b.name, pools.transform));
		var bombs = (System.Collections.IDictionary)typeof(EmissionPools).GetField("bombPools", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		bombs.Clear();
		foreach (Bomb b in PlayerData.BombTypes) bombs.Add(b, new Pool<Bomb>(b, b.name, pools.transform));

		var go = new GameObject("Player") { tag = "Player" };
		go.SetActive(false);
		go.AddComponent<Rigidbody2D>();
		Child(go, "ColliderHit", typeof(CircleCollider2D));
		Child(Child(Child(go, "Tweenable"), "TweenableWobble"), "Sprite", typeof(SpriteRenderer));
		Child(go, "Effects");
		Child(go, "Animator", typeof(Animator));
		Child(go, "SpiritDashParticles", typeof(ParticleSystem));
		Child(go, "SpiritDashTrail", typeof(TrailRenderer));
		Child(go, "Surface", typeof(SurfaceHandler));
		var weapons = Child(go, "Weapons");

		go.AddComponent<Destroyable>();
		var movable = go.AddComponent<Movable>();
		Set(movable, "baseMove", new MoveDataStru { speedMax = 10, acceleration = 5, dashForce = 30 });
		Set(movable, "boostMove", new MoveDataStru { speedMax = 20, acceleration = 5, dashForce = 30 });
		Set(movable, "waterMove", new MoveDataStru { speedMax = 10, acceleration = 5, dashForce = 30 });
		Set(movable, "trailsBoost", new TrailRenderer[0]);
		movable.dashDuration = .3f;
		movable.dashCooldown = .5f;
		Set(go.AddComponent<Rotable>(), "rotateSpeed", 10f);

		Fill(go.AddComponent<PlayerView>());
		foreach (string p in new[] { "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid" })
			Child(go, p, typeof(ParticleSystem));
		Child(go, "CrystalShineEffect", typeof(ShineEffect));
		go.AddComponent<PlayerEmote>();

		var ally = new GameObject("TinyAlly");
		ally.SetActive(false);
		ally.AddComponent<Rigidbody2D>();
		ally.AddComponent<Movable>();
		ally.AddComponent<Rotable>();
		Set(go.AddComponent<PlayerPowers>(), "prefabAlly", ally.AddComponent<NpcTinyAlly>());

		var weapon = go.AddComponent<PlayerWeapon>();
		var guns = new EmitterGroup[5];
		for (int i = 0; i < guns.Length; i++) guns[i] = new EmitterGroup { Emitters = new[] { Emitter(weapons, "Gun" + i) } };
		Set(weapon, "mainGun", guns);
		Set(weapon, "supershotExtra", new[] { new EmitterGroup { Emitters = new[] { Emitter(weapons, "Extra") } } });
		Set(weapon, "burstEmitters", new BulletEmitter[0]);
		Set(weapon, "bulletPrefab", PlayerData.BulletTypes[0]);
		Set(weapon, "bulletPrefabSupershotExtra", PlayerData.BulletTypes[2]);

		go.AddComponent<PlayerControl>();
		Fill(go.AddComponent<PlayerLevelUpView>());
		Fill(go.AddComponent<PlayerEnergyUpView>());
		Fill(go.AddComponent<PlayerUpgradeView>());
		var player = go.AddComponent<Player>();
		foreach (string p in new[] { "inputPrompt", "inputPromptLiteLeft", "inputPromptLiteRight" })
			Set(player, p, Child(go, p).AddComponent<InputPrompt>());
		go.SetActive(true);

		// What GameManager does once the save is loaded, and the restore that follows.
		player.Shadows = new System.Collections.Generic.List<SpriteShadow>();
		Fire("GameStateLoaded");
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
		Assert.True(player.Rotable.Direction.y > .9f, "dir=" + player.Rotable.Direction);
		Assert.True(player.SurfaceHandler.Water.CanOver);

		PlayerInputs.Controls.Gameplay.MoveSlow.Press();
		Frames(60);
		Assert.Equal(PlayerStats.MoveSpeed / 2, player.Movable.Velocity.y, .1f);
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
	public void BoostNeedsItsSkill()
	{
		Player player = BuildPlayer();
		PlayerInputs.Controls.Gameplay.Boost.Press();
		Frames(30);
		Assert.False(player.Movable.Boosting);
		PlayerInputs.Controls.Gameplay.Dash.Press();
		Frames(1);
		Assert.False(player.Movable.Dashing);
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
	public void AimingShootsBulletsThatFlyAndVanish()
	{
		Player player = BuildPlayer();
		UseGamepad();
		PlayerInputs.Controls.Gameplay.Shoot.SetValue(new Vector2(1, 0));
		Frames(16);
		Bullet bullet = EmissionPools.Get(PlayerData.BulletTypes[0]).Active[0];
		float x = bullet.transform.position.x;
		Frames(5);
		Assert.True(bullet.transform.position.x > x + 1f);
		PlayerInputs.Controls.Gameplay.Shoot.SetValue(Vector2.zero);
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
}
