/*
 * Each location caches, on Awake, its named child tilemaps, water colliders, group transforms,
 * crystal keys and checkpoints, and gathers the children of the Encounters "Open", "Close" and
 * "Hidden" groups and of Elements and Decoration into one list. When the location-loaded event
 * fires it registers itself in LocationManager.AllLocationsLoaded under its name and switches
 * itself off. SetActive then turns tilemaps, their renderers, the ActivationManager and the
 * gathered objects on or off together. Awake must run before SetActive, since that list and the
 * manager are only set there.
 */
using System.Collections.Generic;
using DG.Tweening;
using Sirenix.OdinInspector;
using TypeSafe;
using UnityEngine;
using UnityEngine.Tilemaps;

public class Location : MiniBehaviour
{
    /// <summary>
    /// Enabled and disabled by SetActive; it is asked to check all objects only when the location
    /// turns on.
    /// </summary>
    private ActivationManager activationManager;
    private List<GameObject> activableObjects;

    /// <summary>
    /// The GameObject name doubles as the key under which the location is registered, so two
    /// locations sharing a name would share a key.
    /// </summary>
    public string Id => name;

    public Checkpoint[] Checkpoints { get; private set; }

    public Tilemap Fence { get; private set; }
    public Tilemap Hole { get; private set; }
    public Tilemap Wall { get; private set; }
    public Tilemap Water { get; private set; }
    public Tilemap WaterGold { get; private set; }
    public Tilemap WaterDungeon { get; private set; }
    public Tilemap WaterSoiled { get; private set; }
    public Tilemap WaterBlue { get; private set; }
    public TilemapCollider2D WaterCollider { get; private set; }
    public TilemapCollider2D WaterSoiledCollider { get; private set; }
    public TilemapCollider2D WaterBlueCollider { get; private set; }

    public Transform Encounters { get; private set; }
    public Transform Elements { get; private set; }
    public Transform Decoration { get; private set; }

    public CrystalKey[] Keys { get; private set; }

    protected override void Awake()
    {
        base.Awake();

        activationManager = GetComponent<ActivationManager>();
        // Passing true also collects components on inactive children.
        Keys     = gameObject.GetComponentsInChildren<CrystalKey>(true);
        Checkpoints = gameObject.GetComponentsInChildren<Checkpoint>(true);

        Fence      = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "Fence", true);
        Hole       = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "Hole", true);
        Wall       = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "Wall", true);
        Water      = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "Water", true);
        WaterDungeon = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "WaterDungeon", true);
        WaterGold      = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "WaterGold", true);
        WaterSoiled  = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "WaterSoiled", true);
        WaterBlue  = ExtensionsToGameObject.GetComponentNamed<Tilemap>(gameObject, "WaterBlue", true);
        
        WaterCollider      = ExtensionsToGameObject.GetComponentNamed<TilemapCollider2D>(gameObject, "Water", true);
        WaterBlueCollider      = ExtensionsToGameObject.GetComponentNamed<TilemapCollider2D>(gameObject, "WaterBlue", true);
        WaterSoiledCollider      = ExtensionsToGameObject.GetComponentNamed<TilemapCollider2D>(gameObject, "WaterSoiled", true);

        Elements    = ExtensionsToGameObject.GetComponentNamed<Transform>(gameObject, "Elements", true);
        Encounters  = ExtensionsToGameObject.GetComponentNamed<Transform>(gameObject, "Encounters", true);
        Decoration  = ExtensionsToGameObject.GetComponentNamed<Transform>(gameObject, "Decoration", true);

        activableObjects = new List<GameObject>();

        // Iterating a Transform visits its direct children, so each child of the group is stored,
        // not the group itself.
        foreach (Transform group in  ExtensionsToGameObject.GetComponentNamed<Transform>(Encounters.gameObject, "Open", true))
        {
            activableObjects.Add(group.gameObject);
        }

        foreach (Transform group in  ExtensionsToGameObject.GetComponentNamed<Transform>(Encounters.gameObject, "Close", true))
        {
            activableObjects.Add(group.gameObject);
        }

        foreach (Transform group in  ExtensionsToGameObject.GetComponentNamed<Transform>(Encounters.gameObject, "Hidden", true))
        {
            activableObjects.Add(group.gameObject);
        }

        foreach (Transform element in Elements.transform)
        {
            activableObjects.Add(element.gameObject);
        }

        foreach (Transform element in Decoration.transform)
        {
            activableObjects.Add(element.gameObject);
        }

        // The fence object is hidden on wake.
        if (Fence)
        {
            Fence.gameObject.SetActive(false);
        }
    }

    protected override void OnGameLocationLoaded()
    {
        LocationManager.AllLocationsLoaded.Add(Id, this);
        // Every location starts switched off after registration, so only explicitly activated ones
        // are shown.
        SetActive(false);
    }

    public void SetActive(bool activated)
    {
        // Without includeInactive, tilemaps on inactive objects are skipped, so the fence hidden
        // in Awake stays off.
        foreach (Tilemap t in GetComponentsInChildren<Tilemap>())
        {
            t.enabled = activated;
        } 
        
        foreach (TilemapRenderer t in GetComponentsInChildren<TilemapRenderer>())
        {
            t.enabled = activated;
        }

        // The manager is enabled first, and its check runs before the gathered objects are
        // switched on below.
        activationManager.enabled = activated;
        if (activated)
        {
            activationManager.CheckAllObjectsActivation();
        }

        // Only the direct children gathered in Awake are toggled, not the group objects holding
        // them.
        activableObjects.ForEach(elem => elem.SetActive(activated));

        if (activated)
        {
            // Passing true reaches inactive encounters too, so every EncounterOpen under
            // Encounters is ended each time the location turns on.
            foreach (EncounterOpen encounter in Encounters.GetComponentsInChildren<EncounterOpen>(true))
            {
                encounter.End();
            }
        }
    }
}
