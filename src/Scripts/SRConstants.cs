/// <summary>
/// Holds the project's scene, sorting layer and tag names as constants. Scenes are TypeSafe.Scene
/// values in a read-only list, and each scene property reads a fixed index of it. Tags also come as
/// a read-only list of every tag constant, while sorting layers exist only as constants.
/// </summary>
public sealed class SRScenes
{
    private SRScenes() { }
    /// <summary>
    /// Each property reads a fixed index, so these indices must follow the order of __all. The
    /// number given with each name is not its list index: GlobalObjects sits at index 0 with 1.
    /// </summary>
    public static TypeSafe.Scene GlobalObjects => __all[0];
    public static TypeSafe.Scene Cave => __all[1];
    public static TypeSafe.Scene Overworld => __all[2];
    public static TypeSafe.Scene CaveArena => __all[3];
    public static System.Collections.Generic.IList<TypeSafe.Scene> All => __all;
    /// <summary>
    /// Through the IList interface, ReadOnlyCollection throws NotSupportedException on Add or
    /// Remove.
    /// </summary>
    private static System.Collections.Generic.IList<TypeSafe.Scene> __all = new System.Collections.ObjectModel.ReadOnlyCollection<TypeSafe.Scene>(new TypeSafe.Scene[]
    {
        new TypeSafe.Scene("GlobalObjects", 1),
        new TypeSafe.Scene("Cave", 2),
        new TypeSafe.Scene("Overworld", 3),
        new TypeSafe.Scene("CaveArena", 4)
    });
}
public sealed class SRSortingLayers
{
    /// <summary>
    /// These strings must match the sorting layer names set in the project exactly.
    /// </summary>
    public const string Shadows = "Shadows";
    public const string Block = "Block";
    public const string Particles0 = "Particles0";
    public const string Enemy = "Enemy";
    public const string Ships = "Ships";
    public const string ShipsTop = "ShipsTop";
    public const string Particles1 = "Particles1";
    public const string UI = "UI";
    private SRSortingLayers() { }
}
public sealed class SRTags
{
    /// <summary>
    /// The first seven are Unity's built-in tags; the rest are project tags.
    /// </summary>
    public const string Untagged = "Untagged";
    public const string Respawn = "Respawn";
    public const string Finish = "Finish";
    public const string EditorOnly = "EditorOnly";
    public const string MainCamera = "MainCamera";
    public const string Player = "Player";
    public const string GameController = "GameController";
    public const string Block = "Block";
    public const string Collectible = "Collectible";
    public const string Enemy = "Enemy";
    public const string EnemyEmission = "EnemyEmission";
    public const string PlayerEmission = "PlayerEmission";
    public const string Crystal = "Crystal";
    public const string CrystalEmpty = "CrystalEmpty";
    public const string PlayerEmissionSuper = "PlayerEmissionSuper";
    public const string CrystalLock = "CrystalLock";
    public const string Boss = "Boss";
    public const string CrystalEmptyBoss = "CrystalEmptyBoss";
    public const string BulletBlocker = "BulletBlocker";
    public const string Jar = "Jar";
    public const string Hole = "Hole";
    public const string Water = "Water";
    private SRTags() { }
    public static System.Collections.Generic.IList<string> All => __all;
    /// <summary>
    /// This list is written by hand, so a new tag must be added both as a constant and here.
    /// </summary>
    private static System.Collections.Generic.IList<string> __all = new System.Collections.ObjectModel.ReadOnlyCollection<string>(new string[]
    {
        Untagged, Respawn, Finish, EditorOnly, MainCamera, Player, GameController, Block, Collectible, Enemy, EnemyEmission, PlayerEmission,
        Crystal, CrystalEmpty, PlayerEmissionSuper, CrystalLock, Boss, CrystalEmptyBoss, BulletBlocker, Jar, Hole, Water
    });
}
