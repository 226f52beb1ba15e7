/*
 * Turns a pickup into a shop item tied to an owner NPC. Awake caches the sibling pickup
 * components; an item not for sale removes its buy collider and this component. An item for sale
 * runs UpdateState when the pickup's state loads and on crystal-NPC freeing and stats changes.
 * UpdateState hides the item once owned or while its owner isn't freed, and shows beam and shine
 * only when IsLocked is false. The player's trigger entry and exit show or hide the owner's
 * interaction panel for this item. Title and Desc build localized text from whichever pickup
 * component is present.
 */
using System;
using UnityEngine;

public class Buyable : MiniBehaviour
{
    [SerializeField]
    private Boolean isForSale;
    [SerializeField]
    private Int32 price;

    private StatsPickup statsPickup;
    private ModulePickup modulePickup;
    private LorePickup lorePickup;
    private MapPickup mapPickup;
    private KeyUnique keyUnique;

    public Boolean IsForSale
    {
        get { return isForSale; }
    }

    public Int32 Price
    {
        get { return price; }
    }

    /// <summary>
    /// Set from outside this class; UpdateState, the trigger handlers and OwnerHappy all
    /// dereference it.
    /// </summary>
    public Npc Owner { get; set; }

    public Pickup Pickup { get; private set; }

    public CircleCollider2D ColliderBuy { get; private set; }

    public string Desc
    {
        get
        {
            // Components are checked in the order key, stats, module, lore, map; the first one
            // found wins, and with none the text is empty.
            if (this.keyUnique != null)
            {
                return Loc.Get("Inventory/KeyUniqueDescription/" + this.keyUnique.KeyId);
            }
            else if (this.statsPickup != null)
            {
                return Loc.Get("Inventory/StatsDescription/" + this.statsPickup.StatsId);
            }
            else if (this.modulePickup != null)
            {
                return Loc.Get("Inventory/ModuleDescription/" + this.modulePickup.Id);
            }
            else if (this.lorePickup != null)
            {
                return Loc.Get("Inventory/OtherDescription/LoreTablet");
            }
            else if (this.mapPickup != null)
            {
                return Loc.Get("Inventory/OtherDescription/MapFragment");
            }
            return "";
        }
    }

    public string Title
    {
        get
        {
            if (this.keyUnique != null)
            {
                return Loc.Get("Inventory/KeyUnique/" + this.keyUnique.KeyId);
            }
            else if (this.statsPickup != null)
            {
                // Energy and Hp show no level suffix; other stats show the stored level plus one,
                // so level 0 reads as level 1.
                var isMana = this.statsPickup.StatsId == Stats.Energy || this.statsPickup.StatsId == Stats.Hp;
                var level = isMana ? "" : (" " + I2.Loc.ScriptLocalization.Inventory_Other.Level + (this.statsPickup.Level + 1));
                return Loc.Get("Inventory/Stats/" + this.statsPickup.StatsId) + level;
            }
            else if (this.modulePickup != null)
            {
                return Loc.Get("Inventory/Module/" + this.modulePickup.Id);
            }
            else if (this.lorePickup != null)
            {
                return I2.Loc.ScriptLocalization.Inventory_Other.LoreTablet;
            }
            else if (this.mapPickup != null)
            {
                return Loc.Get("Map/" + this.mapPickup.MapRegion);
            }
            return "";
        }
    }

    protected override void Awake()
    {
        base.Awake();
        this.ColliderBuy = GetComponent<CircleCollider2D>();
        this.Pickup = GetComponent<Pickup>();
        this.statsPickup = GetComponent<StatsPickup>();
        this.modulePickup = GetComponent<ModulePickup>();
        this.lorePickup = GetComponent<LorePickup>();
        this.mapPickup = GetComponent<MapPickup>();
        this.keyUnique = GetComponent<KeyUnique>();

        if (!this.isForSale)
        {
            // Returning before any subscription means an item not for sale leaves no handlers
            // behind.
            Destroy(ColliderBuy);
            Destroy(this);
            return;
        }

        this.Pickup.GameStateLoaded += OnPickupStateLoaded;
        // OwnerHappy plays the owner's happy effect once the pickup finishes being collected.
        this.Pickup.EndedCollect += OwnerHappy;
        CrystalNpc.Freed += this.UpdateState;
        Player.StatsChanged += this.UpdateState;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // Only the static events are unsubscribed here; the Pickup subscriptions are on the
        // pickup's own events.
        CrystalNpc.Freed -= this.UpdateState;
        Player.StatsChanged -= this.UpdateState;
    }

    private void OnPickupStateLoaded()
    {
        if (this.isForSale)
        {
            UpdateState();
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            this.Owner.Interaction.Show(this);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            this.Owner.Interaction.Hide();
        }
    }

    private void OwnerHappy()
    {
        NpcFx.Happy(Owner.Tweenable, Owner.Id);
    }

    private void UpdateState()
    {
        // The pickup's touch-to-collect collider stays off, so buying goes through ColliderBuy and
        // the owner's interaction panel.
        this.Pickup.CollectCollider.enabled = false;
        if (this.Owner == null)
        {
            Debug.LogError(this.name + " doesn't have an Owner.");
        }

        // Visible only while the item isn't owned and its owner is freed.
        gameObject.SetActive(this.Pickup.Owned == false && this.Owner.Freed);

        if (this.statsPickup != null || this.modulePickup != null)
        {
            if (isForSale)
            {
                var isLocked = IsLocked();
                Pickup.ParticlesBeam.gameObject.SetActive(!isLocked);
                if (Pickup.ShineEffect != null)
                {
                    Pickup.ShineEffect.gameObject.SetActive(!isLocked);
                }
            }
        }
    }

    public bool IsLocked()
    {
        // Only stats pickups can be locked; modules and the other kinds never are.
        if (this.statsPickup == null) return false;

        if (this.statsPickup.StatsId == Stats.BulletNumber)
        {
            for (Int32 i = 0; i < 5; ++i)
            {
                // Locked while the item's level is above the player's current bullet-number level,
                // e.g. item level 2 against player level 1.
                if (this.statsPickup.Level > PlayerState.StatsLevel[Stats.BulletNumber])
                {
                    return true;
                }
            }
        }

        return false;
    }
}
