using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Rendering.Universal;
using UnityEngine.UI;
using SY;
using CA;
using Xunit;
using Rendering = UnityEngine.Rendering;

// Jobs 10-13: damage, death and respawn; xp and stats; pickups; shops.
public class LootTests : GameTest
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static Player player;
	static Enemy enemy;

	static void Kids(GameObject parent, Type type, params string[] names)
	{
		foreach (string name in names) Add(parent, name, type);
	}

	// Adds an object under parent (or inactive at the root, so that fields are set before Awake), with components.
	static GameObject Add(GameObject parent, string name, params Type[] types)
	{
		GameObject go = new GameObject(name);
		if (parent) go.transform.SetParent(parent.transform, false); else go.SetActive(false);
		foreach (Type t in types) go.AddComponent(t);
		return go;
	}

	// Gives each unset object field of the component a child of its own, named as the field.
	static void Wire(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All))
				if (f.GetValue(c) as UnityEngine.Object == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				{
					Type type = f.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : f.FieldType;
					GameObject go = Add(c.gameObject, f.Name, type == typeof(GameObject) || type == typeof(Transform) ? new Type[0] : new[] { type });
					f.SetValue(c, type == typeof(GameObject) ? go : go.GetComponent(type));
				}
	}

	// Sets a serialized field as the inspector does, on the first component of the object that has it.
	static void Set(GameObject go, string field, object value)
	{
		foreach (Component c in go.GetComponents<Component>())
			for (Type t = c.GetType(); t != null; t = t.BaseType)
				if (t.GetField(field, All) is FieldInfo f) { f.SetValue(c, value); return; }
		throw new MissingFieldException(go.name, field);
	}

	// Raises one of GameManager's load events, as its load coroutines do.
	static void Raise(string gameEvent) => ((Action)typeof(GameManager).GetField(gameEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke();

	// A new game: fresh state, the global objects the jobs use, a loaded cave with two checkpoints, the player and an enemy.
	static void NewGame(Action scene = null)
	{
		SaveManager.LoadSlot();
		Add(null, "EventSystem", typeof(EventSystem)).SetActive(true);
		GameObject gm = Add(null, "GameManager", typeof(GameManager));
		gm.GetComponent<GameManager>().enabled = false; // its Start would boot the whole game
		gm.SetActive(true);
		GameManager.State = GameState.Game;
		BuildFx();
		GameObject pools = Add(null, "EmissionPools", typeof(EmissionPools));
		pools.SetActive(true); pools.SetActive(false); pools.SetActive(true); // stops the prewarming: pools fill as items are drawn
		GameObject cam = Add(null, "CameraManager", typeof(CameraManager));
		Add(Add(cam, "Tweenable"), "Camera", typeof(Camera));
		cam.SetActive(true);
		GameObject post = Add(null, "PostProcess", typeof(Rendering.Volume), typeof(PostProcessManager));
		foreach (Type t in typeof(Bloom).Assembly.GetTypes().Where(t => t.IsSubclassOf(typeof(Rendering.VolumeComponent))))
			post.GetComponent<Rendering.Volume>().profile.components.Add((Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		post.SetActive(true);
		GameObject hud = Add(null, "HUD", typeof(RectTransform), typeof(CanvasGroup), typeof(HUD));
		Wire(hud.GetComponent<HUD>());
		GameObject debris = Add(null, "XpDebrisUI", typeof(Rigidbody2D));
		Set(Add(Add(hud, "XpView", typeof(XpViewHUD)), "XpDebris", typeof(XpDebrisUIView)), "xpDebrisUI", new[] { debris, debris, debris, debris });
		Wire(hud.GetComponentInChildren<XpViewHUD>(true));
		GameObject crystals = Add(hud, "CurrencyCrystalSuper", typeof(CanvasGroup), typeof(CurrencyView));
		Add(crystals, "Icon", typeof(Image));
		Add(crystals, "Value", typeof(TMPro.TextMeshProUGUI));
		Set(crystals, "currency", Currency.SuperCrystal);
		GameObject items = Add(hud, "Items"); // the HUD's items view, off: only its currencies are used
		items.SetActive(false);
		typeof(ItemViewHud).GetProperty("CurrenciesView").SetValue(items.AddComponent<ItemViewHud>(), new Dictionary<Currency, CurrencyView> { { Currency.SuperCrystal, crystals.GetComponent<CurrencyView>() } });
		hud.SetActive(true);
		typeof(UIManager).GetProperty("HUD").SetValue(null, hud.GetComponent<HUD>());
		typeof(UIManager).GetProperty("TextMessage").SetValue(null, Add(null, "TextMessage", typeof(TextMessage)).GetComponent<TextMessage>());
		Add(null, "Lights", typeof(Light2D), typeof(LightManager)).SetActive(true);
		GameObject ambient = Add(null, "ParticlesAmbient", typeof(ParticlesAmbientManager));
		Kids(ambient, typeof(ParticleSystem), "Dungeon2", "Dungeon5", "Dungeon5EarthQuake");
		ambient.SetActive(true);
		Add(null, "PlaylistController", typeof(DarkTonic.MasterAudio.PlaylistController)).SetActive(true);
		LocationManager.AllLocationsLoaded.Clear();
		GameObject cave = Add(null, "Cave", typeof(ActivationManager), typeof(Location));
		Kids(cave, typeof(Transform), "Elements", "Decoration");
		Kids(Add(cave, "Encounters"), typeof(Transform), "Open", "Close", "Hidden");
		for (int i = 0; i < 2; i++) Add(Add(cave, "CaveCheckpoint" + i, typeof(Checkpoint)), "ParticleActivate", typeof(ParticleSystem)).transform.parent.position = new Vector3(5 * i, 7 * i);
		cave.SetActive(true);
		player = BuildPlayer();
		enemy = BuildEnemy();
		scene?.Invoke();
		Raise("GameLocationLoaded");
		Raise("GameStateLoaded");
	}

	// The Fx object of the global objects, with its screens and the drop and debris prefabs of its pools.
	static void BuildFx()
	{
		GameObject fx = Add(null, "Fx", typeof(Fx));
		Kids(fx, typeof(Image), "BlackScreen", "WhiteScreen");
		foreach ((string field, Drop.Type type) in new[] { ("crystalEnergy", Drop.Type.CrystalEnergy), ("crystapHp", Drop.Type.CrystalHp), ("crystalSuper", Drop.Type.CrystalSuper), ("crystalXp", Drop.Type.CrystalXp) })
		{
			GameObject drop = Particle(type.ToString(), typeof(Drop));
			Set(drop, "type", type);
			Set(drop, "speedLimits", new Couple(20, 20));
			Set(fx, field, drop.GetComponent<Drop>());
		}
		GameObject debris = Particle("Debris");
		foreach (string field in new[] { "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" })
			Set(fx, field, debris.GetComponent<MiniParticle>());
		fx.SetActive(true);
	}

	// A bouncing particle prefab (inactive, as pools keep them).
	static GameObject Particle(string name, params Type[] types)
	{
		GameObject go = Add(null, name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MiniParticle));
		foreach (Type t in types) go.AddComponent(t);
		Add(go, "Shadow", typeof(SpriteRenderer));
		Add(go, "Sprite", typeof(SpriteRenderer), typeof(Bounce));
		return go;
	}

	static Player BuildPlayer()
	{
		GameObject p = Add(null, "Player", typeof(Player), typeof(Rigidbody2D), typeof(Destroyable), typeof(Movable), typeof(Rotable), typeof(PlayerView), typeof(PlayerEmote),
			typeof(PlayerPowers), typeof(PlayerWeapon), typeof(PlayerControl), typeof(PlayerUpgradeView), typeof(PlayerLevelUpView));
		p.tag = "Player";
		Add(p, "ColliderHit", typeof(CircleCollider2D)).tag = "Player";
		Add(Add(Add(p, "Tweenable"), "TweenableWobble"), "Sprite", typeof(SpriteRenderer), typeof(Animator));
		GameObject surface = Add(p, "Surface", typeof(SurfaceHandler), typeof(CircleCollider2D));
		Set(surface, "surfaceColliders", new Collider2D[] { surface.GetComponent<Collider2D>() });
		Add(p, "CrystalShineEffect", typeof(ShineEffect));
		Kids(p, typeof(ParticleSystem), "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid");
		Set(p, "prefabAlly", Add(null, "Ally", typeof(NpcTinyAlly)).GetComponent<NpcTinyAlly>());
		foreach (Type t in new[] { typeof(Player), typeof(PlayerUpgradeView), typeof(PlayerView), typeof(PlayerLevelUpView) }) Wire(p.GetComponent(t));
		p.SetActive(true);
		return p.GetComponent<Player>();
	}

	static Enemy BuildEnemy()
	{
		GameObject e = Add(null, "EnemyS2T1", typeof(Enemy), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Destroyable));
		e.tag = "Enemy";
		Add(e, "Sprite", typeof(SpriteRenderer));
		Set(e, "hpMax", 2);
		Set(e, "getHitBy", new[] { "PlayerEmission" });
		e.SetActive(true);
		return e.GetComponent<Enemy>();
	}

	// The inventory's stats panel with one line of stats (the first in StatsUI's order: bullet damage).
	static GameObject BuildStatsUI()
	{
		GameObject ui = Add(null, "Stats", typeof(StatsUI));
		GameObject view = Add(ui, "BulletDamage", typeof(RectTransform), typeof(UIElement), typeof(SGButton), typeof(StatsView));
		Add(view, "Icon", typeof(Image), typeof(Outline));
		Kids(view, typeof(Image), "FrameMaxed");
		Kids(view, typeof(ParticleSystem), "ParticleMaxed", "ParticleUp");
		for (int i = 0; i < 7; i++) Add(Add(view, "Crystal" + i, typeof(StatsCrystal)), "Icon", typeof(Image));
		ui.SetActive(true);
		return view;
	}

	// A pickup lying in the level, with the children its animation looks up.
	static Pickup BuildPickup(Type kind, string name, Rarity rarity, params (string field, object value)[] fields)
	{
		bool forSale = fields.Any(f => f.field == "price");
		GameObject go = Add(null, name, forSale ? new[] { typeof(BoxCollider2D), kind, typeof(CircleCollider2D), typeof(Buyable) } : new[] { typeof(BoxCollider2D), kind, typeof(SoundLoopPlayer) });
		Kids(go, typeof(SpriteRenderer), "Sprite", "Shadow");
		foreach (string child in new[] { "PickupPop", "PickupPopBlue", "PickupBeam", "EpicRays" }) Add(go, child, typeof(ParticleSystem), typeof(Renderer));
		Set(go, "rarity", rarity);
		foreach (var (field, value) in fields) Set(go, field, value);
		if (forSale) Set(go, "isForSale", true);
		go.SetActive(true);
		return (Pickup)go.GetComponent(kind);
	}

	// A freed merchant who sells a module for 3 super crystals.
	static void BuildShop()
	{
		WorldState.State["MercantHub"] = true;
		GameObject npc = Add(null, "MercantHub", typeof(Npc), typeof(Rigidbody2D), typeof(Rotable), typeof(NpcInteraction));
		Add(Add(npc, "Tweenable"), "Sprite", typeof(SpriteRenderer));
		Set(npc, "id", NpcIds.MercantHub);
		Set(npc, "interaction", Interaction.Trade);
		Set(npc, "itemType", ItemType.NextPickup);
		Set(npc, "currency", Currency.SuperCrystal);
		Set(npc, "pickups", new[] { BuildPickup(typeof(ModulePickup), "ShopModule", Rarity.Item, ("id", Modules.HpDrop), ("price", 3)) });
		npc.SetActive(true);
	}

	// The player's ship touches the object, as the physics engine reports it.
	static void Touch(Component target) => Engine.SendMessage(target.gameObject, "OnTriggerEnter2D", player.ColliderHit);
	static void Collide(Component target) => Engine.SendMessage(target.gameObject, "OnCollisionEnter2D", new Collision2D { collider = player.ColliderHit });

	[Fact]
	public void HitToDeathRespawnsAtTheCheckpointEntered()
	{
		NewGame();
		Player.Restored += (Action)Delegate.CreateDelegate(typeof(Action), GameManager.Instance, "SetPlayerOnRespawn");
		Checkpoint checkpoint = LocationManager.AllLocationsLoaded["Cave"].Checkpoints[1];
		Touch(checkpoint);
		Assert.Equal("CaveCheckpoint1", PlayerState.CurrCheckpoint);
		Collide(enemy);
		Assert.Equal(player.Destroyable.HpMax - 1, player.Destroyable.HpCurr);
		PlayerState.GameStats[GameStatsId.PlayerDeath] = 1;
		Collide(enemy); Collide(enemy);
		Assert.True(player.Destroyable.IsDestroyed);
		Frames(300);
		Assert.Equal(checkpoint.transform.position, player.transform.position);
		Assert.True(!player.Destroyable.IsDestroyed && player.Destroyable.HpCurr == player.Destroyable.HpMax);
	}

	[Fact]
	public void KilledEnemyDropsXpThatLevelsUp()
	{
		NewGame();
		PlayerState.XpTotal = 19;
		GameObject bullet = new GameObject("Bullet") { tag = "PlayerEmission" };
		enemy.Destroyable.CheckCollision(bullet, 99, Vector2.zero);
		Assert.True(enemy.Destroyable.IsDestroyed);
		Frames(300);
		Assert.Equal((19 + PlayerData.ComputeXpGain(2, 2, 0), 1, 1), (PlayerState.XpTotal, XpSystem.Instance.Level, PlayerState.StatsPoints));

		// the point buys a level of bullet damage, which raises the ally's damage too; then there is none left to spend
		float damage = PlayerStats.BulletDamage, allyDamage = PlayerStatsDerived.AllyDamage;
		EventSystem.current.SetSelectedGameObject(BuildStatsUI());
		Frames(1);
		EventSystem.current.Submit();
		Assert.True(PlayerStats.BulletDamage > damage && PlayerStatsDerived.AllyDamage > allyDamage);
		EventSystem.current.Submit();
		Assert.Equal((1, 0), (PlayerState.StatsLevel[Stats.BulletDamage], PlayerState.StatsPoints));
	}

	[Fact]
	public void TouchedPickupGivesItsContentAndIsTracked()
	{
		NewGame();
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
		PlayerInputs.Init();
		PlayerInputs.Controls.Gameplay.Interact.Release();
		NewGame(BuildShop);
		Buyable buyable = UnityEngine.Object.FindObjectOfType<Buyable>();
		PlayerState.Currency[Currency.SuperCrystal] = 2;
		Touch(buyable);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal((2, false), (PlayerState.Currency[Currency.SuperCrystal], PlayerState.Modules[Modules.HpDrop]));
		Assert.True(DG.Tweening.DOTween.IsTweening(UIManager.HUD.ItemViewHud.CurrenciesView[Currency.SuperCrystal].Icon)); // CantBuy flashes the crystals' icon
		PlayerInputs.Controls.Gameplay.Interact.Release();
		PlayerState.SetCurrency(Currency.SuperCrystal, 1);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal((0, true), (PlayerState.Currency[Currency.SuperCrystal], PlayerState.Modules[Modules.HpDrop]));
		Frames(400);
		Assert.True(buyable.Pickup.Owned && !buyable.gameObject.activeSelf);
		PlayerInputs.Controls.Gameplay.Interact.Release();
	}
}
