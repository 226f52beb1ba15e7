using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using SY;
using Xunit;
using static Scene;

// Jobs 10-13: damage, death and respawn; xp and stats; pickups; shops.
public class LootTests : GameTest
{
	/// <summary>
	/// These are static and shared by all tests; NewGame sets them again for each test.
	/// </summary>
	static Player player;
	static Enemy enemy;

	// A game in play from the start's scenes (the ship in the Cave, its two checkpoints, the HUD), an enemy beside it and what the test adds, loaded with the location.
	static void NewGame(Action scene = null)
	{
		InGame();
		player = Player.Instance;
		enemy = On(Enemy<Enemy>("EnemyS2T1"));
		scene?.Invoke();
		Loaded();
	}

	// The inventory's stats panel with one line of stats (the first in StatsUI's order: bullet damage).
	static GameObject BuildStatsUI()
	{
		GameObject ui = Go(null, "Stats", typeof(StatsUI));
		GameObject view = Go(ui, "BulletDamage", typeof(RectTransform), typeof(UIElement), typeof(SGButton), typeof(StatsView));
		Go(view, "Icon", typeof(Image), typeof(Outline));
		Kids(view, typeof(Image), "FrameMaxed");
		Kids(view, typeof(ParticleSystem), "ParticleMaxed", "ParticleUp");
		// Seven crystal slots, each with the Icon image it looks up.
		for (int i = 0; i < 7; i++) Go(Go(view, "Crystal" + i, typeof(StatsCrystal)), "Icon", typeof(Image));
		ui.SetActive(true);
		return view;
	}

	// A pickup lying in the level, with the children its animation looks up.
	static Pickup BuildPickup(Type kind, string name, Rarity rarity, params (string field, object value)[] fields)
	{
		// A "price" field marks the pickup as for sale. It then gets a Buyable and a
		// CircleCollider2D instead of the SoundLoopPlayer.
		bool forSale = fields.Any(f => f.field == "price");
		GameObject go = Go(null, name, forSale ? new[] { typeof(BoxCollider2D), kind, typeof(CircleCollider2D), typeof(Buyable) } : new[] { typeof(BoxCollider2D), kind, typeof(SoundLoopPlayer) });
		Kids(go, typeof(SpriteRenderer), "Sprite", "Shadow");
		foreach (string child in new[] { "PickupPop", "PickupPopBlue", "PickupBeam", "EpicRays" }) Go(go, child, typeof(ParticleSystem), typeof(Renderer));
		var pickup = Set((Pickup)go.GetComponent(kind), "rarity", rarity);
		// The price goes on the Buyable; every other field goes on the pickup itself.
		foreach (var (field, value) in fields) Set(field == "price" ? (Component)go.GetComponent<Buyable>() : pickup, field, value);
		if (forSale) Set(go.GetComponent<Buyable>(), "isForSale", true);
		return On(pickup);
	}

	// A freed merchant who sells a module for 3 super crystals.
	static void BuildShop()
	{
		// Without this world flag the merchant counts as not freed.
		WorldState.State["MercantHub"] = true;
		On(Add<NpcInteraction>(Npc<Npc>(NpcIds.MercantHub, Vector3.zero).gameObject, "interaction", Interaction.Trade, "itemType", ItemType.NextPickup, "currency", Currency.SuperCrystal,
			"pickups", new[] { BuildPickup(typeof(ModulePickup), "ShopModule", Rarity.Item, ("id", Modules.HpDrop), ("price", 3)) }));
	}

	// The player's ship touches the object, as the physics engine reports it.
	static void Touch(Component target) => Engine.SendMessage(target.gameObject, "OnTriggerEnter2D", player.ColliderHit);
	static void Collide(Component target) => Engine.SendMessage(target.gameObject, "OnCollisionEnter2D", new Collision2D { collider = player.ColliderHit });

	[Fact]
	public void HitToDeathRespawnsAtTheCheckpointEntered()
	{
		NewGame();
		// Binds GameManager's private SetPlayerOnRespawn to Player.Restored, which is what moves
		// the ship to the checkpoint on respawn.
		Player.Restored += (Action)Delegate.CreateDelegate(typeof(Action), GameManager.Instance, "SetPlayerOnRespawn");
		var plant = On(Add<PlantDestroyable>(Go("Plant", new Vector3(50, 50))));
		// Destroyed before the respawn, so the AssertLeft at the end checks that it unsubscribed
		// from Restored.
		UnityEngine.Object.Destroy(plant.gameObject); // its scene unloaded before the respawn
		Checkpoint checkpoint = LocationManager.AllLocationsLoaded["Cave"].Checkpoints[1];
		Touch(checkpoint);
		Assert.Equal("CaveCheckpoint1", PlayerState.CurrCheckpoint);
		Collide(enemy); Collide(enemy); // the second rams the ship while it recovers: nothing
		Assert.Equal(player.Destroyable.HpMax - 1, player.Destroyable.HpCurr);
		player.Destroyable.RestorePartially(2); // more than is missing: back to full, no more
		Assert.Equal(player.Destroyable.HpMax, player.Destroyable.HpCurr);
		PlayerState.GameStats[GameStatsId.PlayerDeath] = 1;
		// From full hp, three hits must be enough to destroy the ship here.
		for (int i = 0; i < 3; i++)
		{
			// RecoveryDuration in seconds times 60 frames, plus one, so each hit lands after the
			// recovery ends. For example, 1.5 s gives 91 frames.
			Frames((int)(player.Destroyable.RecoveryDuration * 60) + 1);
			Collide(enemy);
		}
		Assert.True(player.Destroyable.IsDestroyed);
		Frames(300);
		Assert.Equal(checkpoint.transform.position, player.transform.position);
		Assert.True(!player.Destroyable.IsDestroyed && player.Destroyable.HpCurr == player.Destroyable.HpMax);
		AssertLeft(typeof(Player), "Restored", plant);
	}

	[Fact]
	public void EnemyShotDeadDropsXpThatLevelsUp()
	{
		NewGame();
		// Starting at 19, the xp from this one enemy is enough to reach level 1 and one stats
		// point.
		PlayerState.XpTotal = 19;
		// Four units to the right, on the line of the shots aimed at (1, 0).
		enemy.transform.position = new Vector3(4, 0);
		// Pressing a gamepad button makes the gamepad the device in use, so the Shoot value below
		// is read as an aim direction.
		InputSystem.AddDevice<Gamepad>().buttonSouth.Press(); // the player takes a gamepad
		Frames(1);
		PlayerInputs.Controls.Gameplay.Shoot.SetValue(new Vector2(1, 0)); // the ship shoots at it until it dies
		Frames(120);
		Assert.True(enemy.Destroyable.IsDestroyed);
		Assert.NotEmpty(Fx.DropPools[Drop.Type.CrystalXp].Active);
		PlayerInputs.Controls.Gameplay.Shoot.SetValue(Vector2.zero);
		Frames(300); // its xp crystals fly to the HUD's xp view and are counted there
		Assert.Equal((19 + PlayerData.ComputeXpGain(2, 2, 0), 1, 1), (PlayerState.XpTotal, XpSystem.Instance.Level, PlayerState.StatsPoints));

		// the point buys a level of bullet damage, which raises the ally's damage too; then there is none left to spend
		float damage = PlayerStats.BulletDamage, allyDamage = PlayerStatsDerived.AllyDamage;
		EventSystem.current.SetSelectedGameObject(BuildStatsUI());
		Frames(1);
		EventSystem.current.Submit();
		Assert.True(PlayerStats.BulletDamage > damage && PlayerStatsDerived.AllyDamage > allyDamage);
		// With no points left, the second Submit must leave the level at 1.
		EventSystem.current.Submit();
		Assert.Equal((1, 0), (PlayerState.StatsLevel[Stats.BulletDamage], PlayerState.StatsPoints));
	}

	[Fact]
	public void TouchedPickupGivesItsContentAndIsTracked()
	{
		NewGame();
		// The green region lists only this key, so taking it moves the region's progress from 0 to
		// 1.
		CollectableData.Instance.CollectableOutdoor[MapRegion.Green] = new List<string> { "GreenKey" };
		Pickup key = BuildPickup(typeof(CrystalKey), "GreenKey", Rarity.Key);
		Assert.Equal(0f, ProgressTracker.GetRegionProgress(MapRegion.Green));
		Touch(key);
		Frames(300);
		Assert.Equal(1, PlayerState.DungeonKeys[0]);
		Assert.True(key.Owned && !key.gameObject.activeSelf && player.Active);
		Assert.Equal(1f, ProgressTracker.GetRegionProgress(MapRegion.Green));
	}

	[Theory]
	[InlineData(typeof(BossKey), null, null)]
	[InlineData(typeof(KeyUnique), "keyId", KeyUse.Normal)]
	[InlineData(typeof(LorePickup), null, null)]
	[InlineData(typeof(ModulePickup), "id", Modules.XpGain)]
	[InlineData(typeof(SkillPickup), "skillId", Skill.Boost)]
	[InlineData(typeof(StatsPickup), "statsId", Stats.FireRate)]
	public void EachKindOfPickupGivesItsOwnContent(Type kind, string field, object value)
	{
		NewGame();
		// Kinds with no field to set get an empty field list.
		Pickup pickup = BuildPickup(kind, "Pickup", Rarity.Key, field == null ? new (string, object)[0] : new[] { (field, value) });
		Touch(pickup);
		Frames(300);
		Assert.True(pickup.Owned && !pickup.gameObject.activeSelf);
		Assert.True(kind == typeof(BossKey) ? PlayerState.DungeonBossKeys[0] == 1 : kind == typeof(KeyUnique) ? PlayerState.UniqueKeys[KeyUse.Normal]
			: kind == typeof(LorePickup) ? PlayerState.Currency[Currency.Lore] == 1 : kind == typeof(ModulePickup) ? PlayerState.Modules[Modules.XpGain]
			: kind == typeof(SkillPickup) ? PlayerState.Skills[Skill.Boost] : PlayerState.StatsLevel[Stats.FireRate] == 1);
	}

	[Fact]
	public void BuyingTakesThePriceAndGivesTheItemElseRefuses()
	{
		NewGame(BuildShop);
		Buyable buyable = UnityEngine.Object.FindObjectOfType<Buyable>();
		// Two super crystals is one short of the price of 3.
		PlayerState.Currency[Currency.SuperCrystal] = 2;
		Touch(buyable);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal((2, false), (PlayerState.Currency[Currency.SuperCrystal], PlayerState.Modules[Modules.HpDrop]));
		Assert.True(DG.Tweening.DOTween.IsTweening(UIManager.HUD.ItemViewHud.CurrenciesView[Currency.SuperCrystal].Icon)); // CantBuy flashes the crystals' icon
		// Released first so that the next Press counts as a new press.
		PlayerInputs.Controls.Gameplay.Interact.Release();
		// SetCurrency adds 1 here, making 3, exactly the price, so the purchase leaves 0.
		PlayerState.SetCurrency(Currency.SuperCrystal, 1);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal((0, true), (PlayerState.Currency[Currency.SuperCrystal], PlayerState.Modules[Modules.HpDrop]));
		// 400 frames for the pickup to be taken and hidden.
		Frames(400);
		Assert.True(buyable.Pickup.Owned && !buyable.gameObject.activeSelf);
		PlayerInputs.Controls.Gameplay.Interact.Release();

		UnityEngine.Object.Destroy(buyable.gameObject); // the scene unloads: the game's static events let it go
		Frames(1);
		AssertLeft(typeof(Player), "StatsChanged", buyable);
		AssertLeft(typeof(CrystalNpc), "Freed", buyable);
	}
}
