/*
 * Holds the game's sprite tables and tile swap pairs in one asset, loaded from a Resources folder
 * under the name "SpriteData" the first time Instance is read. Each static property forwards to a
 * private field of that instance, so callers write SpriteData.Weapons without holding a reference.
 * The class derives from Odin's SerializedScriptableObject because Unity's own serializer does not
 * store Dictionary fields.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[CreateAssetMenu(fileName = "SpriteData", menuName = "ScriptableObjects/SpriteData")]
public class SpriteData : SerializedScriptableObject {
    private static SpriteData instance;
    public static SpriteData Instance {
        get {
            // If no asset of this type is found, Resources.Load returns null, the field stays null
            // and each later read tries the load again.
            if (instance == null) {
                instance = Resources.Load<SpriteData>("SpriteData");
            }

            return instance;
        }
    }

    /// <summary>
    /// Every shortcut below reads Instance, so the first one used triggers the load, and any of
    /// them throws a NullReferenceException if the asset could not be loaded.
    /// </summary>
    public static Dictionary<Power, Sprite[]> PowersHudEmpty => Instance.powersHudEmpty;
    public static Dictionary<Power, Sprite[]> PowersHudFull => Instance.powersHudFull;
    public static Dictionary<Stats, Sprite[]> StatsPickup => Instance.statsPickup;
    public static Dictionary<ItemType, Sprite> TradeIcons => Instance.tradeIcons;
    public static Sprite[] ExlposionsStain => Instance.exlposionsStain;
    public static Sprite[] Weapons => Instance.weapons;
    public static Sprite[] WallInner => Instance.wallInner;
    public static Sprite[] WallThin => Instance.wallThin;
    public static Sprite[] WallFat => Instance.wallFat;
    
    public static TileShadowSwapData[] TileShadowSwapData => Instance.tileShadowSwapData;
    public static TileShadowSwapData[] TileInnerSwapData => Instance.tileInnerSwapData;

    public static Sprite[] BridgeTiles => Instance.bridgeTiles;
    public static Sprite [] BridgeBigTiles => Instance.bridgeBigTiles;
    public static Sprite[] BridgeDungeonTiles => Instance.bridgeDungeonTiles;
    public static Sprite[] BridgeBigDungeonTiles => Instance.bridgeBigDungeonTiles;
    public static Dictionary<Vector4D, Sprite> BridgeTilesLink => Instance.bridgeTilesLink;
    public static Dictionary<Vector4D, Sprite> BridgeDungeonTilesLink => Instance.bridgeDungeonTilesLink;

    public static Dictionary<NpcIds, Sprite> NpcSprites => Instance.npcSprites;
    public static Dictionary<Stats, Sprite> StatsIcons => Instance.statsIcons;
    public static Dictionary<Modules, Sprite> ModulesIcons => Instance.modulesIcons;
 
    /// <summary>
    /// These fields are filled in the inspector, and the Dictionary fields are kept only through
    /// Odin's serialization.
    /// </summary>
    [SerializeField]
    private Sprite[] weapons;
    [SerializeField]
    private Sprite[] exlposionsStain;
    [SerializeField]
    private Dictionary<Power, Sprite[]> powersHudEmpty;
    [SerializeField]
    private Dictionary<Power, Sprite[]> powersHudFull;
    [SerializeField]
    private Dictionary<Stats, Sprite[]> statsPickup;
    [SerializeField]
    private Sprite[] wallInner;
    [SerializeField]
    private Sprite[] wallThin;
    [SerializeField]
    private Sprite[] wallFat;
    [SerializeField]
    private TileShadowSwapData[] tileShadowSwapData;
    [SerializeField]
    private TileShadowSwapData[] tileInnerSwapData;
    [SerializeField]
    private Sprite[] bridgeTiles;
    [SerializeField]
    private Sprite[] bridgeDungeonTiles;
    [SerializeField]
    private Sprite[] bridgeBigTiles;
    [SerializeField]
    private Sprite[] bridgeBigDungeonTiles;
    [SerializeField]
    private Dictionary<Vector4D, Sprite> bridgeTilesLink;
    [SerializeField]
    private Dictionary<Vector4D, Sprite> bridgeDungeonTilesLink;
    [SerializeField]
    private Dictionary<NpcIds, Sprite> npcSprites;
    [SerializeField]
    private Dictionary<Stats, Sprite> statsIcons;
    [SerializeField]
    private Dictionary<Modules, Sprite> modulesIcons;
    [SerializeField]
    private Dictionary<ItemType, Sprite> tradeIcons;

}
/// <summary>
/// Pairs two tile assets. Being a plain serializable class lets it appear as array elements inside
/// SpriteData.
/// </summary>
[Serializable]
public class TileShadowSwapData {
    public UnityEngine.Tilemaps.TileBase TileToSwap;
    public UnityEngine.Tilemaps.TileBase TileShadow;
}
