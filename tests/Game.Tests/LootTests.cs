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

// Jobs 10-13: damage, death and respawn; xp and stats; pickups; shops.
public class LootTests : GameTest
{
	const BindingFlags All = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	static Player player;
	static Enemy enemy;

	public LootTests() => PruneDeadHandlers();

	public override void Dispose()
	{
		base.Dispose();
		PruneDeadHandlers();
	}

	static FieldInfo[] staticEvents;

	// Static events outlive the world: drop the handlers of destroyed objects (of this test or an earlier one).
	static void PruneDeadHandlers()
	{
		staticEvents ??= Array.FindAll(typeof(Player).Assembly.GetTypes(), t => !t.IsGenericTypeDefinition)
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			.Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType) && !f.IsLiteral && !f.IsInitOnly).ToArray();
		foreach (FieldInfo f in staticEvents)
			if (f.GetValue(null) is Delegate d)
				f.SetValue(null, Delegate.Combine(Array.FindAll(d.GetInvocationList(), h => !(h.Target is UnityEngine.Object o) || o != null)));
	}

	// Adds an object under parent (or inactive at the root, so that fields are set before Awake), with components.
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
			foreach (FieldInfo f in t.GetFields(All))
				if (f.GetValue(o) == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
					f.SetValue(o, f.FieldType == typeof(string) ? "" : f.FieldType.IsArray ? Array.CreateInstance(f.FieldType.GetElementType(), 0)
						: f.FieldType.IsInterface || f.FieldType.IsAbstract ? null : Activator.CreateInstance(f.FieldType));
	}

	// Gives each unset object field of the component a child of its own, named as the field.
	static T Wire<T>(T c) where T : Component
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(All))
				if (f.GetValue(c) as UnityEngine.Object == null && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && (f.FieldType == typeof(GameObject) || typeof(Component).IsAssignableFrom(f.FieldType)))
				{
					Type type = f.FieldType == typeof(TMPro.TMP_Text) ? typeof(TMPro.TextMeshProUGUI) : f.FieldType;
					GameObject go = Add(c.gameObject, f.Name, type == typeof(GameObject) || type == typeof(Transform) ? new Type[0] : new[] { type });
					f.SetValue(c, type == typeof(GameObject) ? go : go.GetComponent(type));
				}
		return c;
	}

	// Sets a serialized field as the inspector does.
	static void Set(object o, string field, object value)
	{
		for (Type t = o.GetType(); t != null; t = t.BaseType)
			if (t.GetField(field, All) is FieldInfo f) { f.SetValue(o, value); return; }
		throw new MissingFieldException(o.GetType().Name, field);
	}

	// Raises one of GameManager's load events, as its load coroutines do.
	static void Raise(string gameEvent) => ((Action)typeof(GameManager).GetField(gameEvent, BindingFlags.Static | BindingFlags.NonPublic).GetValue(null))?.Invoke();

	// A new game: fresh state, the global objects the jobs use, a loaded cave with two checkpoints, the player and an enemy.
	static void NewGame(Action scene = null)
	{
		SaveManager.LoadSlot();
		PauseManager.Resume();
		SGTime.Init();
		Add(null, "EventSystem", typeof(EventSystem)).SetActive(true);
		GameObject gm = Add(null, "GameManager", typeof(GameManager));
		gm.GetComponent<GameManager>().enabled = false;
		gm.SetActive(true);
		GameManager.State = GameState.Game;
		BuildFx();
		GameObject pools = Add(null, "EmissionPools", typeof(EmissionPools));
		pools.SetActive(true);
		pools.SetActive(false); // stops the prewarming: the pools fill as bullets are drawn
		pools.SetActive(true);
		GameObject cam = Add(null, "CameraManager", typeof(CameraManager));
		Add(Add(cam, "Tweenable"), "Camera", typeof(Camera));
		cam.SetActive(true);
		GameObject post = Add(null, "PostProcess", typeof(UnityEngine.Rendering.Volume), typeof(PostProcessManager));
		foreach (Type t in new[] { typeof(Bloom), typeof(LensDistortion), typeof(Vignette), typeof(ColorAdjustments), typeof(ChromaticAberration), typeof(WhiteBalance), typeof(ShadowsMidtonesHighlights) })
			post.GetComponent<UnityEngine.Rendering.Volume>().profile.components.Add((UnityEngine.Rendering.VolumeComponent)ScriptableObject.CreateInstance(t));
		post.SetActive(true);
		GameObject hud = Add(null, "HUD", typeof(RectTransform), typeof(CanvasGroup), typeof(HUD));
		Wire(hud.GetComponent<HUD>());
		GameObject debris = Add(null, "XpDebrisUI", typeof(Rigidbody2D));
		Set(Add(Add(hud, "XpView", typeof(XpViewHUD)), "XpDebris", typeof(XpDebrisUIView)).GetComponent<XpDebrisUIView>(), "xpDebrisUI", new[] { debris, debris, debris, debris });
		Wire(hud.GetComponentInChildren<XpViewHUD>(true));
		GameObject crystals = Add(hud, "CurrencyCrystalSuper", typeof(CanvasGroup), typeof(CurrencyView));
		Add(crystals, "Icon", typeof(Image));
		Add(crystals, "Value", typeof(TMPro.TextMeshProUGUI));
		Set(crystals.GetComponent<CurrencyView>(), "currency", Currency.SuperCrystal);
		typeof(ItemViewHud).GetProperty("CurrenciesView").SetValue(Add(hud, "Items").AddComponent<ItemViewHud>(),
			new Dictionary<Currency, CurrencyView> { { Currency.SuperCrystal, crystals.GetComponent<CurrencyView>() } });
		hud.transform.Find("Items").gameObject.SetActive(false);
		hud.SetActive(true);
		typeof(UIManager).GetProperty("HUD").SetValue(null, hud.GetComponent<HUD>());
		typeof(UIManager).GetProperty("TextMessage").SetValue(null, Add(null, "TextMessage", typeof(TextMessage)).GetComponent<TextMessage>());
		Add(null, "Lights", typeof(Light2D), typeof(LightManager)).SetActive(true);
		GameObject ambient = Add(null, "ParticlesAmbient", typeof(ParticlesAmbientManager));
		foreach (string dungeon in new[] { "Dungeon2", "Dungeon5", "Dungeon5EarthQuake" }) Add(ambient, dungeon, typeof(ParticleSystem));
		ambient.SetActive(true);
		Add(null, "PlaylistController", typeof(DarkTonic.MasterAudio.PlaylistController)).SetActive(true);
		LocationManager.AllLocationsLoaded.Clear();
		GameObject cave = Add(null, "Cave", typeof(ActivationManager), typeof(Location));
		foreach (string child in new[] { "Elements", "Decoration" }) Add(cave, child);
		GameObject encounters = Add(cave, "Encounters");
		foreach (string child in new[] { "Open", "Close", "Hidden" }) Add(encounters, child);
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
		Add(fx, "BlackScreen", typeof(Image));
		Add(fx, "WhiteScreen", typeof(Image));
		foreach ((string field, Drop.Type type) in new[] { ("crystalEnergy", Drop.Type.CrystalEnergy), ("crystapHp", Drop.Type.CrystalHp), ("crystalSuper", Drop.Type.CrystalSuper), ("crystalXp", Drop.Type.CrystalXp) })
		{
			GameObject drop = Particle(type.ToString(), typeof(Drop));
			Set(drop.GetComponent<Drop>(), "type", type);
			Set(drop.GetComponent<Drop>(), "speedLimits", new Couple(20, 20));
			Set(fx.GetComponent<Fx>(), field, drop.GetComponent<Drop>());
		}
		GameObject debris = Particle("Debris");
		foreach (string field in new[] { "debrisBlock", "debrisBlockDungeon", "debrisShipBoss", "debrisShip", "debrisCrystalEmpty", "debrisCrystalLock", "debrisJar" })
			Set(fx.GetComponent<Fx>(), field, debris.GetComponent<MiniParticle>());
		fx.SetActive(true);
	}

	// A bouncing particle prefab (inactive, as pools keep them).
	static GameObject Particle(string name, params Type[] types)
	{
		GameObject go = Add(null, name, typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(MiniParticle));
		foreach (Type t in types) Blank(go.AddComponent(t));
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
		Set(surface.GetComponent<SurfaceHandler>(), "surfaceColliders", new Collider2D[] { surface.GetComponent<Collider2D>() });
		Add(p, "CrystalShineEffect", typeof(ShineEffect));
		foreach (string emote in new[] { "EmoteCircle", "EmoteCircleLarge", "EmoteSparks", "EmoteSparksLarge", "EmoteSweat", "EmoteSweatLarge", "EmoteSweatMid" }) Add(p, emote, typeof(ParticleSystem));
		Set(p.GetComponent<PlayerPowers>(), "prefabAlly", Add(null, "Ally", typeof(NpcTinyAlly)).GetComponent<NpcTinyAlly>());
		Wire(p.GetComponent<Player>());
		Wire(p.GetComponent<PlayerUpgradeView>());
		Wire(p.GetComponent<PlayerView>());
		Wire(p.GetComponent<PlayerLevelUpView>());
		Set(p.GetComponent<Destroyable>(), "getHitBy", new[] { "Enemy" });
		p.SetActive(true);
		return p.GetComponent<Player>();
	}

	static Enemy BuildEnemy()
	{
		GameObject e = Add(null, "EnemyS2T1", typeof(Enemy), typeof(Rigidbody2D), typeof(CircleCollider2D), typeof(Destroyable));
		e.tag = "Enemy";
		Add(e, "Sprite", typeof(SpriteRenderer));
		Set(e.GetComponent<Destroyable>(), "hpMax", 2);
		Set(e.GetComponent<Destroyable>(), "getHitBy", new[] { "PlayerEmission" });
		e.SetActive(true);
		return e.GetComponent<Enemy>();
	}

	// The inventory's stats panel with one line of stats (the first in StatsUI's order: bullet damage).
	static GameObject BuildStatsUI()
	{
		GameObject ui = Add(null, "Stats", typeof(StatsUI));
		GameObject view = Add(ui, "BulletDamage", typeof(RectTransform), typeof(UIElement), typeof(SGButton), typeof(StatsView));
		Add(view, "Icon", typeof(Image), typeof(Outline));
		Add(view, "FrameMaxed", typeof(Image));
		Add(view, "ParticleMaxed", typeof(ParticleSystem));
		Add(view, "ParticleUp", typeof(ParticleSystem));
		for (int i = 0; i < 7; i++) Add(Add(view, "Crystal" + i, typeof(StatsCrystal)), "Icon", typeof(Image));
		ui.SetActive(true);
		return view;
	}

	// A pickup lying in the level, with the children its animation looks up.
	static Pickup BuildPickup(Type kind, string name, Rarity rarity, params (string field, object value)[] fields)
	{
		bool forSale = fields.Any(f => f.field == "price");
		GameObject go = Add(null, name, forSale ? new[] { typeof(BoxCollider2D), kind, typeof(CircleCollider2D), typeof(Buyable) } : new[] { typeof(BoxCollider2D), kind, typeof(SoundLoopPlayer) });
		foreach (string child in new[] { "Sprite", "Shadow" }) Add(go, child, typeof(SpriteRenderer));
		foreach (string child in new[] { "PickupPop", "PickupPopBlue", "PickupBeam", "EpicRays" }) Add(go, child, typeof(ParticleSystem), typeof(Renderer));
		Set(go.GetComponent(kind), "rarity", rarity);
		foreach (var (field, value) in fields) Set(field == "price" ? go.GetComponent<Buyable>() : go.GetComponent(kind), field, value);
		if (forSale) Set(go.GetComponent<Buyable>(), "isForSale", true);
		go.SetActive(true);
		return (Pickup)go.GetComponent(kind);
	}

	// A freed merchant who sells a module for 3 super crystals.
	static void BuildShop()
	{
		WorldState.State["MercantHub"] = true;
		GameObject npc = Add(null, "MercantHub", typeof(Npc), typeof(Rigidbody2D), typeof(Rotable), typeof(NpcInteraction));
		Add(Add(npc, "Tweenable"), "Sprite", typeof(SpriteRenderer));
		Set(npc.GetComponent<Npc>(), "id", NpcIds.MercantHub);
		NpcInteraction shop = npc.GetComponent<NpcInteraction>();
		Set(shop, "interaction", Interaction.Trade);
		Set(shop, "itemType", ItemType.NextPickup);
		Set(shop, "currency", Currency.SuperCrystal);
		Set(shop, "pickups", new[] { BuildPickup(typeof(ModulePickup), "ShopModule", Rarity.Item, ("id", Modules.HpDrop), ("price", 3)) });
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
		Assert.False(player.Destroyable.IsDestroyed);
		Assert.Equal(player.Destroyable.HpMax, player.Destroyable.HpCurr);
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
		Assert.Equal(19 + PlayerData.ComputeXpGain(2, 2, 0), PlayerState.XpTotal);
		Assert.Equal(1, XpSystem.Instance.Level);
		Assert.Equal(1, PlayerState.StatsPoints);

		// the point buys a level of bullet damage, which raises the ally's damage too; then there is none left to spend
		float damage = PlayerStats.BulletDamage, allyDamage = PlayerStatsDerived.AllyDamage;
		EventSystem.current.SetSelectedGameObject(BuildStatsUI());
		Frames(1);
		EventSystem.current.Submit();
		Assert.Equal(1, PlayerState.StatsLevel[Stats.BulletDamage]);
		Assert.Equal(0, PlayerState.StatsPoints);
		Assert.True(PlayerStats.BulletDamage > damage && PlayerStatsDerived.AllyDamage > allyDamage);
		EventSystem.current.Submit();
		Assert.Equal(1, PlayerState.StatsLevel[Stats.BulletDamage]);
		Assert.Equal(0, PlayerState.StatsPoints);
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
		Assert.True(key.Owned);
		Assert.False(key.gameObject.activeSelf);
		Assert.True(player.Active);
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
		NewGame(BuildShop);
		Buyable buyable = UnityEngine.Object.FindObjectOfType<Buyable>();
		PlayerState.Currency[Currency.SuperCrystal] = 2;
		Touch(buyable);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal(2, PlayerState.Currency[Currency.SuperCrystal]);
		Assert.False(PlayerState.Modules[Modules.HpDrop]);
		Assert.True(DG.Tweening.DOTween.IsTweening(UIManager.HUD.ItemViewHud.CurrenciesView[Currency.SuperCrystal].Icon)); // CantBuy flashes the crystals' icon
		PlayerInputs.Controls.Gameplay.Interact.Release();
		PlayerState.SetCurrency(Currency.SuperCrystal, 1);
		PlayerInputs.Controls.Gameplay.Interact.Press();
		Assert.Equal(0, PlayerState.Currency[Currency.SuperCrystal]);
		Assert.True(PlayerState.Modules[Modules.HpDrop]);
		Frames(400);
		Assert.True(buyable.Pickup.Owned);
		Assert.False(buyable.gameObject.activeSelf);
	}
}
