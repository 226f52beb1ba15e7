/*
 * Passage that sends the player to another location on contact and can stay hidden until unlocked.
 * Each transition registers itself by Id in LocationManager.TransitionsLoaded when its location
 * loads. After the player's view tween, FindLocation loads the destination and calls GoToLocation,
 * passing either the linked same-location transition or this door's DestinationId.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;

public class Transition : Lock, ITransition
{
    private const string to = " > ";
    private const string at = "_";
    [SerializeField] public Biome biomeTrigger = Biome.None;
    [SerializeField] public string overrideDestinationId = "";
    [SerializeField] public string destinationLocation;
    [SerializeField] public int interiorDoorIndex;
    [SerializeField] public Transition sameLocTransition;
    [SerializeField] private TransitionType type;
    [SerializeField] private Vector4D direction;
    [SerializeField] public bool isUnlockable;
    [SerializeField] public bool byShooting;
    [SerializeField] public string sfxUnlock;
    [SerializeField] private bool dontPlaySmokePoof;
    public static Transition LastTransition { get; private set; }
    public TransitionType Type => type;
    public Vector2 Direction => direction.DirectionFromEnum();
    public Transform EntryPoint { get; private set; }
    public bool IsUnlockable => isUnlockable;
    public bool ByShooting => byShooting;

    public string DestinationLocation => destinationLocation;
    /// <summary>
    /// Example: a door in location A leading to B with index 2 has Id "A &gt; B_2"; the matching
    /// door in B is "B &gt; A_2", which is this door's DestinationId.
    /// </summary>
    public string Id => location + to + destinationLocation + at + interiorDoorIndex;

    public string DestinationId =>
        overrideDestinationId != "" ? overrideDestinationId : destinationLocation + to + location + at + interiorDoorIndex;


    private bool sameLoc => location == destinationLocation;
    /// <summary>
    /// Read lazily from the parent Location and cached; if there is no Location parent, the lookup
    /// runs again on every read.
    /// </summary>
    private string location
    {
        get
        {
            if (string.IsNullOrEmpty(_location))
            {
                var locationComponent = gameObject.GetComponentInParent<Location>();
                _location = locationComponent == null ? "" : locationComponent.Id;
            }

            return _location;
        }
    }

    private string _location = "";
    private SpriteRenderer[] sprites;

    protected override void Awake()
    {
        base.Awake();
        if (biomeTrigger == Biome.None)
            Debug.LogWarning(name + " doesn't have a biome trigger");
        sprites = GetComponentsInChildren<SpriteRenderer>();
        EntryPoint = gameObject.GetComponentNamed<Transform>("EntryPoint");
    }

    private IEnumerator FindLocation()
    {
        yield return null;
        yield return GameManager.Instance.LoadLocation(destinationLocation);
        yield return null;
        if (sameLocTransition != null)
            LocationManager.GoToLocation(this, sameLocTransition, destinationLocation, true, biomeTrigger);
        else
            LocationManager.GoToLocation(this, DestinationId, destinationLocation, true, biomeTrigger);
    }

    /// <summary>
    /// Same-location doors are reached through sameLocTransition rather than by Id, so they do not
    /// register; on a duplicate Id the first entry stays and a warning is logged.
    /// </summary>
    protected override void OnGameLocationLoaded()
    {
        if (sameLoc)
            return;

        if (!LocationManager.TransitionsLoaded.ContainsKey(Id))
            LocationManager.TransitionsLoaded.Add(Id, this);
        else
            Debug.LogWarning($"{Id} already in Transitions dictionary. Id must be unique.");
    }

    private void OnTriggerEnter2D(Collider2D coll)
    {
        // Only the player triggers it, never mid-jump, and only when the door is unlocked or was
        // never lockable.
        if (Unlocked || !isUnlockable)
            if (coll.CompareTag("Player"))
                if (!Player.Instance.Movable.Jumping)
                {
                    LastTransition = this;
                    Player.Instance.SetActive(false);
                    EmissionPools.ExploseAIBullet();
                    Player.View.TransitionBegin(this).OnComplete(() => { StartCoroutine(FindLocation()); });
                }
    }

    public override void Unlock()
    {
        WorldState.Set(name, true);
        UpdateState();
        // From() fades the sprites in from transparent, and SetUpdate(true) runs the tween
        // independently of the time scale.
        foreach (var sprite in sprites) sprite.DOFade(0f, 1f).From().SetUpdate(true);

        Sounds.Play(Sfx.Secret);
        Sounds.Play(Sfx.RevealDoor);
        if (sfxUnlock != "")
            Sounds.Play(sfxUnlock);
        CameraFx.ShakePos(3f, 0.05f, 30);
        if (!dontPlaySmokePoof)
            ParticleMaster.Play(Particles.SmokePoofMystery, transform.position);
    }

    protected override void UpdateState()
    {
        // Doors that are not unlockable keep their sprites as placed in the scene; unlockable ones
        // show only when Unlocked.
        if (!isUnlockable)
            return;

        if (sprites != null)
            foreach (var sprite in sprites)
                sprite.enabled = Unlocked;
    }
}
