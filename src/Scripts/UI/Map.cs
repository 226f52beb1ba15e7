/*
 * Runs the world map screen, with one image per MapRegion whose markers are its child objects.
 * Awake builds the region lookup, and every later method reads region state from PlayerState.Map.
 * Open fades the screen in, syncs visibility and plays any pending reveal. ScanMap promotes
 * unlocked regions to scanned. While no reveal is locking input, Update pans and zooms the
 * content.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

// World map screen: one image per region (named after its MapRegion), its markers as children shown once scanned
public class Map : MonoBehaviour, IScreen
{
    [SerializeField]
    private RectTransform content;
    [SerializeField]
    private float moveSpeed = 800f;
    [SerializeField]
    private float zoomSpeed = 1.5f;
    [SerializeField]
    private float zoomMin = 1f;
    [SerializeField]
    private float zoomMax = 3f;
    [SerializeField]
    private float revealDuration = 1.5f;
    private Dictionary<MapRegion, Image> regions;

    public bool IsOpen { get; private set; }
    public bool IsLockingInput { get; private set; }
    public MapRegion NewlyUnlockedRegion { get; set; } = MapRegion.None;

    private void Awake()
    {
        // Starting open means the first Close still runs its fade, even when Open was never
        // called.
        IsOpen = true;

        regions = new Dictionary<MapRegion, Image>();

        foreach (var image in content.GetComponentsInChildren<Image>(true))
        {
            // Inactive children are included, and images whose names don't parse are skipped. A
            // later image with the same name replaces an earlier one.
            if (Enum.TryParse(image.name, out MapRegion region) && region != MapRegion.None)
                regions[region] = image;
        }
    }

    public void Open()
    {
        IsOpen = true;

        UIAnimation.Fade(1f, this);

        UpdateView();

        if (NewlyUnlockedRegion != MapRegion.None)
        {
            Reveal(NewlyUnlockedRegion);
            // The field is cleared so the reveal plays only on this opening.
            NewlyUnlockedRegion = MapRegion.None;
        }
    }

    public void Close()
    {
        if (!IsOpen)
            return;

        IsOpen = false;
        IsLockingInput = false;

        UIAnimation.Fade(0f, this);
    }

    // Every unlocked region gets scanned: its markers show
    public void ScanMap()
    {
        // The keys are copied first, so the loop does not enumerate the map directly while SetMap
        // writes to it.
        foreach (var region in new List<MapRegion>(PlayerState.Map.Keys))
        {
            if (PlayerState.Map[region] != MapRegionState.Unlocked)
                continue;

            PlayerState.SetMap(region, MapRegionState.Scanned);
            Reveal(region);
        }

        // The view is refreshed afterwards, so markers of the newly scanned regions become
        // visible.
        UpdateView();
    }

    private void Reveal(MapRegion region)
    {
        if (!regions.TryGetValue(region, out var image))
            return;

        IsLockingInput = true;

        image.enabled = true;
        image.DOKill();
        // DOKill stops an earlier fade on the image, and the alpha restarts from 0.
        // SetUpdate(true) keeps the fade running when timeScale is 0. Input unlocks when a reveal
        // finishes.
        image.DOFade(1f, revealDuration).From(0f).SetUpdate(true).OnComplete(() => IsLockingInput = false);

        Sounds.Play(Sfx.MapMarkerScanned);
    }

    private void UpdateView()
    {
        foreach (var pair in regions)
        {
            // Every region in the lookup needs an entry in PlayerState.Map, or the indexer throws.
            var state = PlayerState.Map[pair.Key];

            pair.Value.enabled = state != MapRegionState.Locked;

            foreach (Transform marker in pair.Value.transform)
                marker.gameObject.SetActive(state == MapRegionState.Scanned);
        }
    }

    private void Update()
    {
        if (!IsOpen || IsLockingInput || PlayerInputs.Controls == null)
            return;

        var move = PlayerInputs.MenuNavigate;
        // The map moves against the input. For example, a push right at 800 over 0.016 s shifts it
        // 12.8 units left.
        content.anchoredPosition -= move * moveSpeed * Time.unscaledDeltaTime;

        var zoom = Mathf.Clamp(PlayerInputs.MapZoom.y, -1f, 1f);
        if (zoom != 0)
        {
            // Zoom multiplies the current scale. For example, input 1, speed 1.5 and dt 0.02 give
            // ×1.03, held between zoomMin and zoomMax.
            var scale = Mathf.Clamp(content.localScale.x * (1f + zoom * zoomSpeed * Time.unscaledDeltaTime), zoomMin, zoomMax);
            content.localScale = new Vector3(scale, scale, 1f);
        }
    }
}
