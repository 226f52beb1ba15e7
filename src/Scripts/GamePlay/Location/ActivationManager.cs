/*
 * Culls the location's objects by distance from the camera, turning their GameObjects on and off
 * so that only the ones near the view stay active. When the location loads, RetrieveAllItems
 * collects world elements, decorations, encounters, deactivables and lights from the Location's
 * containers into one list of ItemState records, some with an extra margin. LateUpdate then walks
 * that list in slices of NumCheckPerFrame entries. It activates an entry once it comes inside the
 * activation radius and deactivates it beyond the larger deactivation radius.
 * CheckAllObjectsActivation switches entries back on at once, skipping destroyables that are
 * destroyed or that lack their component.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.Universal;

public class ActivationManager : MiniBehaviour
{
    /// <summary>
    /// Per-object culling record. LateUpdate chooses between activating and deactivating from the
    /// activated flag alone, not from the GameObject's actual active state.
    /// </summary>
    [Serializable]
    public class ItemState
    {
        public Transform transform;
        public bool activated;
        public bool isEncounter;
        /// <summary>
        /// When above zero, this is added to both radii for this entry; zero or less uses the
        /// shared precomputed distances.
        /// </summary>
        public float extraMargin;

        public bool isDestroyable;
        public BaseDestroyable destroyable;

        /// <summary>
        /// When set and it returns true, an active entry stays on at any distance; it is never
        /// consulted for activation.
        /// </summary>
        public Func<bool> PreventDeactivation;

        public ItemState(Transform _transform, bool _activated, float _extraMargin = 0, bool _isDestroyable = false, BaseDestroyable _destroyable = null, bool _isEncounter = false, Func<bool> _PreventDeactivation = null)
        {
            transform = _transform; activated = _activated; extraMargin = _extraMargin;

            isDestroyable = _isDestroyable; destroyable = _destroyable;

            isEncounter = _isEncounter;

            PreventDeactivation = _PreventDeactivation;
        }
    }

    /// <summary>
    /// Deactivation sits 10 units beyond activation, so an object between the two radii keeps
    /// whatever state it already has rather than toggling on each check.
    /// </summary>
    const float ActivationMargin = 20, DeactivationMargin = 30;
    const float EncounterExtraMargin = 20;
    const float CameraTriggerExtraMargin = 20;
    const float HiddenAreaExtraMargin = 20;
    /// <summary>
    /// With 250 objects, a full pass takes three frames: entries 0–99, then 100–199, then 200–249,
    /// then it wraps to 0.
    /// </summary>
    const int NumCheckPerFrame = 100;

    Location location;
    List<ItemState> objects;
    int objectsNum;
    int currentCheckIndex;

    /// <summary>
    /// Every entry starts as activated, matching objects that are active in the scene at load.
    /// Encounters flagged dontDeactiveMe are left out, so this manager never culls them.
    /// EncounterClose gets no PreventDeactivation hook.
    /// </summary>
    void RetrieveAllItems()
    {
        location = GetComponent<Location>();
        objects = new List<ItemState>();

        // World
        foreach (var item in location.Elements.GetComponentsInChildren<CrystalDestroyable>())
            objects.Add(new ItemState(item.transform, true, 0, true, item.Destroyable));
        foreach (var item in location.Elements.GetComponentsInChildren<WallDestroyable>())
            objects.Add(new ItemState(item.transform, true, 0, true, item.Destroyable));
        foreach (var item in location.Elements.GetComponentsInChildren<RockDestroyable>())
            objects.Add(new ItemState(item.transform, true, 0, true, item.Destroyable));
        foreach (var item in location.Elements.GetComponentsInChildren<Jar>())
            objects.Add(new ItemState(item.transform, true, 0, true, item.Destroyable));
        foreach (var item in location.Elements.GetComponentsInChildren<Unlocker>())
            objects.Add(new ItemState(item.transform, true));
        foreach (var item in location.Elements.GetComponentsInChildren<Lock>())
            objects.Add(new ItemState(item.transform, true));
        foreach (var item in location.Elements.GetComponentsInChildren<Transition>())
            objects.Add(new ItemState(item.transform, true));
        foreach (var item in location.Elements.GetComponentsInChildren<CameraTrigger>())
            objects.Add(new ItemState(item.transform, true, CameraTriggerExtraMargin));
        foreach (var item in location.Elements.GetComponentsInChildren<Deactivable>())
            AddDeactivable(item);

        // Decoration
        foreach (var item in location.Decoration.GetComponentsInChildren<Torch>())
            objects.Add(new ItemState(item.transform, true));
        foreach (var item in location.Decoration.GetComponentsInChildren<HiddenArea>())
            objects.Add(new ItemState(item.transform, true, HiddenAreaExtraMargin));
        foreach (var item in location.Decoration.GetComponentsInChildren<PlantDestroyable>())
            objects.Add(new ItemState(item.transform, true, 0, true, item));

        // Encounters
        foreach (var item in location.Encounters.GetComponentsInChildren<EncounterHidden>())
            if (!item.dontDeactiveMe)
                objects.Add(new ItemState(item.transform, true, EncounterExtraMargin, false, null, true, () => item.PreventDeactivation));
        foreach (var item in location.Encounters.GetComponentsInChildren<EncounterClose>())
            if (!item.dontDeactiveMe)
                objects.Add(new ItemState(item.transform, true, EncounterExtraMargin, false, null, true));
        foreach (var item in location.Encounters.GetComponentsInChildren<EncounterOpen>())
            if (!item.dontDeactiveMe)
                objects.Add(new ItemState(item.transform, true, EncounterExtraMargin, false, null, true, () => item.PreventDeactivation));

        foreach (var item in location.Decoration.GetComponentsInChildren<Deactivable>())
            AddDeactivable(item);
        foreach (var item in location.Decoration.GetComponentsInChildren<LocalLight>())
            AddLight(item);

        // LateUpdate slices by this cached count, and objects is only filled here, so it stays
        // equal to the list size.
        objectsNum = objects.Count;
    }

    void AddDeactivable(Deactivable item)
    {
        BaseDestroyable destroyable = null;
        if (item.IsDestroyable)
            destroyable = item.GetComponent<BaseDestroyable>();
        objects.Add(new ItemState(item.transform, true, 0, item.IsDestroyable, destroyable));
    }
    /// <summary>
    /// The margin is the largest point-light outer radius, scaled by the larger of the X and Y
    /// scales. For example, a radius of 5 at scale (2, 3) gives 15. Lights with no point Light2D
    /// get 0 and use the shared distances.
    /// </summary>
    void AddLight(LocalLight item)
    {
        float extraMargin = 0;
        foreach (var f in item.GetComponentsInChildren<Light2D>())
            if (f.lightType == Light2D.LightType.Point)
                extraMargin = Mathf.Max(extraMargin, f.pointLightOuterRadius);
        extraMargin *= Mathf.Max(item.transform.localScale.x, item.transform.localScale.y);
        objects.Add(new ItemState(item.transform, true, extraMargin));
    }

    protected override void OnGameLocationLoaded()
    {
        RetrieveAllItems();
    }

    public void CheckAllObjectsActivation()
    {
        foreach (var obj in objects)
        {
            // A destroyable entry without its component is logged and left untouched instead of
            // throwing on the IsDestroyed check below.
            if (obj.isDestroyable && obj.destroyable == null)
            {
                Debug.LogWarning("Destroyable Missing! => " + obj.transform.name);
                continue;
            }
            if (obj.isDestroyable && obj.destroyable.IsDestroyed) continue;

            obj.transform.gameObject.SetActive(true);
            obj.activated = true;
        }
    }

    void LateUpdate()
    {
        if (GameManager.State != GameState.Game)
            return;

        // The end of the slice is clamped to the list size, so the last slice may be shorter than
        // NumCheckPerFrame.
        var checkNumReal = currentCheckIndex + NumCheckPerFrame > objectsNum ? objectsNum : currentCheckIndex + NumCheckPerFrame;

        var position = CameraManager.Camera.transform.position;
        position.z = 0;
        var cameraSize = CameraManager.Camera.orthographicSize;
        // orthographicSize is the half-height, and half-width is taken as size × 16/9, so this is
        // the half-diagonal of a 16:9 view. With size 9, the half-width is 16 and the result is
        // sqrt(81 + 256) ≈ 18.36.
        var cameraDiag = Mathf.Sqrt(cameraSize * cameraSize + cameraSize * 16 / 9 * cameraSize * 16 / 9);
        // Squared radii are compared with sqrMagnitude, which avoids square roots. With size 9,
        // objects activate within about 38.4 units and deactivate beyond about 48.4.
        var activationDistance = Mathf.Pow(cameraDiag + ActivationMargin, 2);
        var desactivationDistance = Mathf.Pow(cameraDiag + DeactivationMargin, 2);

        for (var i = currentCheckIndex; i < checkNumReal; ++i)
        {
            var obj = objects[i];
            // Destroyed destroyables are never reactivated here.
            if (obj.isDestroyable && (obj.destroyable == null || obj.destroyable.IsDestroyed)) continue;

            if (obj.activated)
            {
                if (obj.PreventDeactivation != null && obj.PreventDeactivation())
                    continue;

                if ((position - obj.transform.position).sqrMagnitude > (obj.extraMargin > 0 ? Mathf.Pow(cameraDiag + DeactivationMargin + obj.extraMargin, 2) : desactivationDistance))
                {
                    obj.transform.gameObject.SetActive(false);
                    obj.activated = false;
                }
            }
            else
            {
                if ((position - obj.transform.position).sqrMagnitude < (obj.extraMargin > 0 ? Mathf.Pow(cameraDiag + ActivationMargin + obj.extraMargin, 2) : activationDistance))
                {
                    obj.transform.gameObject.SetActive(true);
                    obj.activated = true;
                }
            }
        }

        // After the last slice the walk restarts at 0. An empty list also yields 0, so the loop
        // simply does nothing.
        currentCheckIndex = checkNumReal == objectsNum ? 0 : checkNumReal;
    }
}
