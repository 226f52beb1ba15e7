/*
 * A base collectible whose ownership is a WorldState flag keyed by its object name. Awake records
 * the origin and finds its parts. A trigger contact with the player calls Collect: it moves the
 * visuals onto the UI sorting layer, disables the player and the collider, and runs the pickup
 * tween, which then calls EndCollect. Restore reverses this on state load. Encounters lock unowned
 * pickups by fading them and disabling collection. Subclasses override Collect, EndCollect and
 * Restore to add rewards and bookkeeping.
 */
using DG.Tweening;
using System;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class Pickup : MiniBehaviour
{
    public event Action EndedCollect;
    public event Action GameStateLoaded;
    public Rarity Rarity => rarity;
    public PickupType Type => pickupType;

    public ParticleSystem ParticlesBeam { get; private set; }
    public ParticleSystem ParticlesPop { get; protected set; }
    public ParticleSystem ParticlesEpic { get; private set; }
    public SpriteRenderer Sprite { get; private set; }
    public SpriteMask ShineEffect { get; set; }
    public Collider2D CollectCollider { get; private set; }
    public Buyable Buyable { get; private set; }

    [SerializeField] private bool animated = true;
    [SerializeField] private bool shineEffectAllowed = true;
    [SerializeField] private PickupType pickupType = PickupType.Cosmetic;
    [SerializeField] private Rarity rarity = Rarity.Normal;
    [SerializeField] protected SpriteRenderer[] additionalSprites = null;

    protected SoundLoopPlayer sound = null;
    /// <summary>
    /// The world position at Awake; Restore, the subclasses and the mover components use it as the
    /// resting spot.
    /// </summary>
    public Vector2 Origin { get; private set; }

    /// <summary>
    /// Read from WorldState on each access.
    /// </summary>
    public bool Owned => WorldState.Get(name);
    /// <summary>
    /// Buyable pickups are not collected by touch; they also keep their collider off in Restore and
    /// encounter unlocks.
    /// </summary>
    private bool isForSale => Buyable != null && Buyable.IsForSale;

    protected override void Awake()
    {
        base.Awake();
        Origin = transform.position;
        sound = GetComponentInChildren<SoundLoopPlayer>();
        ParticlesBeam = gameObject.GetComponentNamed<ParticleSystem>("PickupBeam");
        ParticlesPop = gameObject.GetComponentNameStartWith<ParticleSystem>("PickupPop");
        ParticlesEpic = gameObject.GetComponentNameStartWith<ParticleSystem>("EpicRays");
        Sprite = GetComponentInChildren<SpriteRenderer>();
        // Prefers a BoxCollider2D and falls back to any Collider2D.
        CollectCollider = GetComponent<BoxCollider2D>();

        if(CollectCollider == null)
        {
            CollectCollider = GetComponent<Collider2D>();
        }

        Buyable = GetComponent<Buyable>();

        if (animated)
        {
            Fx.PickupLoopAnim(this);
            ShineEffect.gameObject.SetActive(shineEffectAllowed);
        }

        CollectCollider.enabled = true;
        // Subscribed once per instance to the static encounter events, with no matching
        // unsubscription.
        EncounterClose.StaticBegun += () => SetLockedDuringEncounter(true);
        EncounterClose.StaticEnded += () => SetLockedDuringEncounter(false);
    }

    protected override void OnGameStateLoaded()
    {
        if (sound != null)
        {
            sound.SetActive(!Owned);
        }

        // Owned pickups are hidden; others are reset to their resting state before listeners
        // receive GameStateLoaded.
        gameObject.SetActive(!Owned);
        Restore();
        GameStateLoaded?.Invoke();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") && !isForSale)
        {
            Collect();
        }
    }

    public virtual void Collect()
    {
        // Moving all visuals onto the UI sorting layer draws the pickup above the world during the
        // collect animation.
        Sprite.sortingLayerName = SRSortingLayers.UI;

        foreach (SpriteRenderer spriteRenderer in additionalSprites)
        {
            spriteRenderer.sortingLayerName = SRSortingLayers.UI;
        }

        foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
        {
            particleSystem.GetComponent<Renderer>().sortingLayerName = SRSortingLayers.UI;
        }

        // The player is disabled and the collider turned off until EndCollect, which also stops
        // repeated collection.
        Player.Instance.SetActive(false, true);
        CollectCollider.enabled = false;

        Fx.Pickup(this).OnComplete(EndCollect);
    }

    protected virtual void EndCollect()
    {
        CameraManager.ForwardTiltToggled = true;
        // EndedCollect fires before the player is re-enabled and the object is deactivated.
        FireEndedCollect();
        Player.Instance.SetActive(true, true);

        if(sound != null)
        {
            sound.SetActive(false);
        }

        gameObject.SetActive(false);
    }

    protected void FireEndedCollect()
    {
        EndedCollect?.Invoke();
    }

    /// <summary>
    /// Reverses Collect's sorting layers and resets the transform to its origin; DOKill first stops
    /// running tweens so they cannot overwrite the reset.
    /// </summary>
    protected virtual void Restore()
    {
        if(!isForSale)
        {
            CollectCollider.enabled = true;
        }

        Sprite.sortingLayerName = SRSortingLayers.Block;

        foreach (SpriteRenderer spriteRenderer in additionalSprites)
        {
            spriteRenderer.sortingLayerName = SRSortingLayers.Block;
        }

        foreach (ParticleSystem particleSystem in GetComponentsInChildren<ParticleSystem>(true))
        {
            particleSystem.GetComponent<Renderer>().sortingLayerName = SRSortingLayers.Block;
        }

        if (ParticlesBeam)
        {
            ParticlesBeam.Play();
        }
        transform.DOKill();
        transform.position = Origin;
        transform.localScale = Vector3.one;
        transform.localEulerAngles = Vector2.zero;
    }

    protected virtual void SetLockedDuringEncounter(bool locked)
    {
        // Scarab-rarity pickups are never locked, and owned pickups are left as they are.
        if (rarity == Rarity.Scarab) return;

        if (!Owned)
        {
            // The main sprite fades out completely, while the additional sprites keep 0.15 alpha.
            Sprite.DOFade(locked ? 0f : 1f, 0.3f);

            foreach (SpriteRenderer spriteRenderer in additionalSprites)
            {
                spriteRenderer.DOFade(locked ? 0.15f : 1f, 0.3f);
            }

            if (ShineEffect != null)
            {
                ShineEffect.gameObject.SetActive(!locked && shineEffectAllowed);
            }

            if (!isForSale)
            {
                if (locked)
                {
                    CollectCollider.enabled = false;
                }
                else
                {
                    // Delayed to wait the end of the encounter animation
                    DOVirtual.DelayedCall(1.5f, () => CollectCollider.enabled = true, true).SetUpdate(true);
                }
            }

            if (ParticlesBeam != null)
            {
                if (locked)
                {
                    ParticlesBeam.Stop();
                }
                else
                {
                    ParticlesBeam.Play();
                }
            }
        }
    }
}
