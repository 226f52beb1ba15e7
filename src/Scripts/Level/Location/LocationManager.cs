/*
 * Tracks the active location and moves the player between locations. GoToLocation places the
 * player just past the target transition, then SetLocation looks up the location, records it,
 * derives the area flags from its id, sets the biome, activates only that location and raises
 * LocationSet. The From transition stays in static state, so a later direct SetLocation call still
 * uses it to choose the fall animation and the reactivation delay.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using TypeSafe;
using UnityEngine;

public static class LocationManager
{
    private const float OffsetCoefAfterTransition = 2.1f;
    private static Transition From;

    public static readonly Dictionary<string, Transition> TransitionsLoaded = new Dictionary<string, Transition>();
    public static Dictionary<string, Location> AllLocationsLoaded = new Dictionary<string, Location>();

    public static event Action LocationSet;
    public static Location Current { get; private set; }

    public static bool InDungeon { get; private set; }
    public static bool InTemple { get; private set; }
    public static bool InOverworld { get; private set; }
    public static bool InArena { get; private set; }

    /// <summary>
    /// Parses the characters GetLastChars returns from the current id as an integer, and int.Parse
    /// throws if they are not digits.
    /// </summary>
    public static int DungeonIndex => !InDungeon ? 0 : int.Parse(Current.Id.GetLastChars());

    private static List<string> destinations;
    public static List<string> LocationsIds
    {
        get
        {
            if (destinations == null)
            {
                destinations = new List<string>();
                foreach (Scene scene in SRScenes.All)
                {
                    if (scene != SRScenes.GlobalObjects)
                        LocationsIds.Add(scene.name);
                }
            }
            return destinations;
        }
    }

    public static void GoToLocation(Transition from, Transition to, string location, bool reactivePlayer = true, Biome biome = Biome.None)
    {
        From = from;

        CameraManager.StopStick();

        Fx.RestoreShipVisual(Player.Instance);

        // With OffsetCoefAfterTransition at 2.1, the offset is 2.1 normally and 3.57 (2.1 × 1.7)
        // for TransitionDungeonOutside.
        float offset = OffsetCoefAfterTransition * (to is TransitionDungeonOutside ? 1.7f : 1);
        // Puts the player offset units back from the transition, against its Direction, and turns
        // them to face -Direction.
        Player.Instance.SetPos((Vector2)to.transform.position - to.Direction * offset, -to.Direction);

        SetLocation(location, reactivePlayer, biome);

        if (From != null && From.Type == TransitionType.Hole)
        {
            Player.View.TransitionFallInside(to);
        }
    }

    public static void GoToLocation(Transition from, string destinationId, string location, bool reactivePlayer = true, Biome biome = Biome.None)
    {
        // The indexer throws KeyNotFoundException if destinationId has no loaded transition.
        GoToLocation(from, TransitionsLoaded[destinationId], location, reactivePlayer, biome);
    }

    public static void SetLocation(string location, bool reactivePlayer = true, Biome biome = Biome.None)
    {
        Current = AllLocationsLoaded[location];

        PlayerState.SetCurrentLocation(Current.Id);

        // Contains matches any id holding the biome string, not only an exact match.
        InDungeon  = Current.Id.Contains(Biome.Dungeon.Str());
        InTemple   = Current.Id.Contains(Biome.Temple.Str());
        InOverworld = Current.Id == SRScenes.Overworld.name;
        InArena     = Current.Id == SRScenes.CaveArena.name;

        if (biome != Biome.None)
        {
            BiomeManager.Set(biome);
        }
        else
        {
            BiomeManager.Set(Current.Id);
        }

        foreach (Location loc in AllLocationsLoaded.Values)
        {
            loc.SetActive(loc == Current);
        }

        Player.View.TransitionEnd();
        LocationSet?.Invoke();

        if (reactivePlayer)
        {
            // After a hole, waits FallDuration + 0.05; otherwise FadeOutDuration / 1.2. The tween
            // id lets DOTween find this delayed call by name.
            DOVirtual.DelayedCall((From != null && From.Type == TransitionType.Hole) ? FxData.Transition.FallDuration + 0.05f : FxData.Transition.FadeOutDuration / 1.2f, () => Player.Instance.SetActive(true, true)).SetId("TweenDelayPlayerActivation");
        }
    }
}
