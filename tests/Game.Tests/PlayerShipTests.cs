/*
 * Xunit tests for flying the player ship, shooting, the three powers, a second player on another
 * gamepad, and input prompts and devices. BuildPlayer builds a fresh scene for each test. It
 * resets PlayerState from its defaults, plus any skills passed in, and builds the player ship. It
 * also reuses the static enemy field for a 20-hp enemy parked far below. It then runs the load
 * step, initialises time, enters the Game state and restores energy. Tests drive input actions or
 * simulated devices, step frames, and check movement, energy ratios, bullets taken from
 * EmissionPools and power states.
 */
using SY;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;
using static Scene;

// Jobs 7-9 and 25: fly the ship, shoot, powers, input devices and prompts.
public class PlayerShipTests : GameTest
{
	/// <summary>
	/// Each BuildPlayer call replaces this enemy. Tests move it into range only when they need
	/// hits.
	/// </summary>
	static Enemy enemy;

	// The game as the scene holds it while playing: GameManager, the global objects, input actions, pools, the player ship, an enemy (20 hp) far off, the save loaded.
	static Player BuildPlayer(params Skill[] skills)
	{
		Manager();
		Cam();
		PostProcess();
		GlobalFx();
		PlayerInputs.Init();
		// PlayerState collections are fresh copies of their defaults, so changes made in one test
		// do not carry into the next.
		PlayerState.Skills = new(PlayerState.SkillsDefault);
		foreach (Skill skill in skills) PlayerState.Skills[skill] = true;
		PlayerState.Modules = new(PlayerState.ModulesDefault);
		PlayerState.StatsLevel = new(PlayerState.StatsLevelDefault);
		PlayerState.Crystalized = false;
		// All three power levels are set to 1. This level also picks the bomb prefab in the bomb
		// test.
		PlayerState.StatsLevel[Stats.PowerBombLevel] = PlayerState.StatsLevel[Stats.PowerSlowLevel] = PlayerState.StatsLevel[Stats.PowerAllyLevel] = 1;
		Pools();
		Player player = Scene.BuildPlayer();
		enemy = Enemy<Enemy>("EnemyS1T1");
		// At y = −100 the enemy is out of every bullet's reach until a test moves it.
		Set(enemy.GetComponent<Destroyable>(), "hpMax", 20).transform.position = new Vector3(0, -100);
		On(enemy);
		// What GameManager does once the save is loaded, and the restore that follows.
		Loaded();
		SGTime.Init();
		GameManager.State = GameState.Game;
		Player.Energy.Restore();
		player.SetActive(true);
		return player;
	}

	static void UseGamepad()
	{
		new GameObject("DeviceManager").AddComponent<DeviceManager>();
		// A gamepad is added and its south button pressed, so the gamepad becomes the device in
		// use after one frame.
		InputSystem.AddDevice<Gamepad>().buttonSouth.Press();
		Frames(1);
	}

	/// <summary>
	/// Counts the bullets of this prefab that are currently taken from the pool.
	/// </summary>
	static int Active(Bullet prefab) => EmissionPools.Get(prefab).Active.Count;

	[Fact]
	public void ShipMovesWithTheMoveActionAndTurnsToIt()
	{
		Player player = BuildPlayer(Skill.Hover);
		PlayerInputs.Controls.Gameplay.Move.SetValue(new Vector2(0, 1));
		Frames(30);
		Assert.True(player.Movable.Velocity.y > PlayerStats.MoveSpeed * .8f);
		Assert.True(player.transform.position.y > 2f);
		Assert.True(player.Rotable.Direction.y > .9f);
		Assert.True(player.SurfaceHandler.Water.CanOver);
		// Neither skill is in the build, so pressing Boost and Dash must not change movement.
		PlayerInputs.Controls.Gameplay.Boost.Press(); // without their skills
		PlayerInputs.Controls.Gameplay.Dash.Press();
		Assert.False(player.Movable.Dashing);

		PlayerInputs.Controls.Gameplay.MoveSlow.Press();
		Frames(60);
		// MoveSlow halves the top speed, within a tolerance of 0.1.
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
		// After 30 frames of boosting, energy is checked to lie between 70% and 80% of full.
		Assert.InRange(Player.Energy.Ratio, .7f, .8f);

		Frames(120); // 2 energy at 1 a second: runs out while still held
		Assert.True(PlayerEnergy.RanOutBoosting);
		Assert.False(player.Movable.Boosting);

		boost.Release();
		Frames(150);
		// After release, 150 frames are enough to refill the full energy bar.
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
		// The dash sets the velocity to 30 in the move direction at the moment of the press.
		Assert.Equal(new Vector2(0, -30), player.Movable.Velocity);
		dash.Release();
		Frames(24);
		Assert.False(player.Movable.Dashing);
		// A press right after the dash ends falls within the cooldown and is ignored. After 10
		// more frames a press dashes again.
		dash.Press();
		dash.Release();
		Assert.False(player.Movable.Dashing);
		Frames(10);
		dash.Press();
		Assert.True(player.Movable.Dashing);
	}

	[Fact]
	public void AimingWithTheMouseShootsBulletsThatFlyHitAndVanish()
	{
		Player player = BuildPlayer();
		enemy.transform.position = new Vector3(0, 7.5f); // up, 0.5 short of the bullets' range
		UseGamepad();
		Mouse.current.position.SetValue(new Vector2(Screen.width / 2, Screen.height)); // the mouse moves: back to keyboard and mouse, aiming up
		PlayerInputs.Controls.Gameplay.ShootMouse.Press();
		Frames(16);
		Assert.True(player.Rotable.Direction.y > .99f);
		// The first active bullet of the first bullet type is followed, to check it moves more
		// than 1 unit upward in 5 frames.
		Bullet bullet = EmissionPools.Get(PlayerData.BulletTypes[0]).Active[0];
		float y = bullet.transform.position.y;
		Frames(5);
		Assert.True(bullet.transform.position.y > y + 1f);
		PlayerInputs.Controls.Gameplay.ShootMouse.Release();
		Frames(60);
		// After release, all of these bullets must have been returned to the pool.
		Assert.Equal(0, Active(PlayerData.BulletTypes[0]));
		Assert.True(enemy.Destroyable.HpCurr < enemy.Destroyable.HpMax);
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
		// When energy runs out, supershot ends and normal bullets of type 0 are fired again.
		Assert.True(Active(PlayerData.BulletTypes[0]) > 0);
	}

	[Fact]
	public void BombPowerDamagesEnemiesAndBlowsTheirBulletsAwayOnceLoaded()
	{
		Player player = BuildPlayer();
		enemy.transform.position = player.transform.position + new Vector3(2, 0);
		Bullet enemyBullet = EmissionPools.Get(EnemyData.BulletTypes[0]).Draw();
		enemyBullet.transform.position = player.transform.position + new Vector3(.3f, 0);
		// The bomb starts unloaded, so this first press must leave the enemy bullet active.
		Press(PlayerInputs.Controls.Gameplay.PowerBomb);
		Assert.True(enemyBullet.gameObject.activeSelf);

		Player.Powers.Reload(Power.Bomb, 1f);
		Press(PlayerInputs.Controls.Gameplay.PowerBomb);
		Assert.False(enemyBullet.gameObject.activeSelf);
		Assert.Equal(0f, Player.Powers.LoadRatio[Power.Bomb]);
		// The enemy loses exactly BombPower hit points.
		Assert.Equal(enemy.Destroyable.HpMax - PlayerStatsDerived.BombPower, enemy.Destroyable.HpCurr);
		// The bomb prefab is picked by PowerBombLevel, which BuildPlayer set to 1.
		Pool<Bomb> bombs = EmissionPools.Get(PlayerData.BombTypes[PlayerStats.PowerBombLevel]);
		Assert.Single(bombs.Active);
		Frames(300); // its particles run out: back in its pool
		Assert.Empty(bombs.Active);
	}

	[Fact]
	public void SlowPowerSlowsTimeForItsDuration()
	{
		BuildPlayer();
		Player.Powers.Reload(Power.Slow, 1f);
		Press(PlayerInputs.Controls.Gameplay.PowerSlow);
		Frames(30);
		Assert.True(Player.Powers.InSlowMo);
		Assert.True(SGTime.SlowMotionScale < 1f);
		// During slow motion the ship's speed coefficient rises above 1, which keeps its pace
		// while time is slowed.
		Assert.True(Player.Instance.Movable.SpeedCoef > 1f); // the ship keeps its pace
		Frames(70, .1f);
		Assert.False(Player.Powers.InSlowMo);
		Assert.Equal(1f, SGTime.SlowMotionScale);
		Assert.Equal(1f, Player.Instance.Movable.SpeedCoef);
	}

	[Fact]
	public void AllyPowerCallsTinyWhoFollowsFliesToAnEnemyAndFiresAtIt()
	{
		Player player = BuildPlayer();
		Player.Powers.Reload(Power.Ally, 1f);
		Press(PlayerInputs.Controls.Gameplay.PowerAlly);
		Assert.True(Player.Powers.AllyActive);
		NpcTinyAlly tiny = UnityEngine.Object.FindObjectOfType<NpcTinyAlly>();
		tiny.transform.position = player.transform.position + new Vector3(5, 0);
		Frames(10);
		// Tiny is placed 5 units east of the player, so following the player gives it a westward
		// velocity.
		Assert.True(tiny.Movable.Velocity.x < -1f);

		// out of its fire range, inside its detection range: it flies there and fires
		enemy.transform.position = tiny.transform.position + new Vector3(PlayerStatsDerived.AllyFireRange * 1.3f, 0);
		Frames(120);
		Assert.True(enemy.Destroyable.HpCurr < enemy.Destroyable.HpMax);
	}

	[Fact]
	public void FriendOnTheSecondGamepadFliesAndShoots()
	{
		BuildPlayer();
		GameObject level = Go(null, "Level");
		GameObject friend = Scenes.Ship(Go(level, "Friend"));
		var pf = Add<PlayerFriend>(friend, "mainGun", Scenes.Gun(friend, "Gun"), "bulletPrefab", PlayerData.BulletAllyTypes[0]);
		level.SetActive(true);
		// The first gamepad added is not used here. Only the second pad's sticks are set, so the
		// friend ship responds to that pad.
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
		InputIconList.Init(); // its ids share four prefabs: the shown icon follows the id
		new GameObject("DeviceManager").AddComponent<DeviceManager>();
		Gamepad pad = InputSystem.AddDevice<Gamepad>();
		// A mouse click makes keyboard and mouse the device in use, so the prompt shows the big
		// key icon for Space.
		Mouse.current.leftButton.Press();
		Frames(1);
		var prompt = new GameObject("Prompt").AddComponent<InputPrompt>();
		prompt.PopIn("Boost", "Boost");
		Func<InputIcon> shown = () => prompt.GetComponentInChildren<InputIcon>();
		Assert.Equal("KeyBig", shown().name);
		Assert.Equal("SPACE", Get<TMPro.TMP_Text>(shown(), "keySymbolText").text);
		var padOnly = new GameObject("PadOnly"); // a button shown only while the gamepad is in use
		padOnly.AddComponent<SGButtonData>().OnlyForDevice = InputDeviceType.Gamepad;
		padOnly.AddComponent<SGButton>();
		Mouse.current.position.SetValue(new Vector2(200, 100)); // the mouse moves in keyboard mode, then a pad button is pressed
		Frames(1);

		// Switching from keyboard to the pad must raise SwitchedKeyboardAndGamepad exactly once.
		int switched = 0;
		Action onSwitch = () => switched++;
		DeviceManager.SwitchedKeyboardAndGamepad += onSwitch;
		pad.leftTrigger.Press();
		Frames(2);
		DeviceManager.SwitchedKeyboardAndGamepad -= onSwitch;
		Assert.Equal(1, switched);
		Assert.Equal("XboxOneLeftTrigger", shown().name);
		// The controller family decides which icon set is shown for the same binding.
		DeviceManager.SetController("PS4");
		Frames(1);
		Assert.Equal("PS4LeftTrigger", shown().name);
		Assert.True(padOnly.activeSelf);
		UnityEngine.Object.Destroy(padOnly);
		Frames(1);

		Keyboard.current.anyKey.Press();
		Frames(2);
		Assert.Equal("KeyBig", shown().name);
		// The event's private static field is read by reflection to list its handlers. A null
		// field counts as having no handlers.
		var switchHandlers = (Delegate)typeof(DeviceManager).GetField(nameof(DeviceManager.SwitchedKeyboardAndGamepad), BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		Assert.DoesNotContain(switchHandlers?.GetInvocationList() ?? new Delegate[0], h => h.Target is UnityEngine.Object o && o == null); // the destroyed button left the event
		// Binding index 1 of Boost is moved to B. Controls is then cleared and rebuilt, so the
		// override must come back from the saved custom controls.
		PlayerInputs.Controls.Gameplay.Boost.ApplyBindingOverride(1, "<Keyboard>/b"); // rebound, saved, read on the next launch
		PlayerInputs.SaveCustomControls();
		PlayerInputs.Controls = null;
		PlayerInputs.Init();
		DeviceManager.InputRebinded();
		Frames(1);
		Assert.Equal(KeyboardInputId.B, InputHelper.GetInputFromAction<KeyboardInputId>("Boost"));
		// A single-letter key uses the small key icon, not the big one used for Space.
		Assert.Equal("KeySmall", shown().name);
	}

	[Fact]
	public void CustomCompositeScalesTheStickByTheAxis()
	{
		var composite = new CustomComposite { multiplier = 1, stick = 2, scaleFactor = 2 };
		// The context answers part 2 with the stick value (0, 0.5) and every other part with 0.25.
		// The expected result, (0, 0.25), is the stick scaled down to half.
		var context = new InputBindingCompositeContext(part => part == 2 ? new Vector2(0, .5f) : .25f);
		Assert.Equal(new Vector2(0, .25f), composite.ReadValue(ref context));
	}
}
