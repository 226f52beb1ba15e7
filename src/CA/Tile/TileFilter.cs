namespace CA
{
    /// <summary>
    /// An unassigned mode defaults to UnmatchingSprites, which has value 0.
    /// </summary>
    public enum TileMapRemoveMode
    {
        UnmatchingSprites,
        MatchingSprites
    }

    /// <summary>
    /// Reordering members shifts their numbers and breaks any value stored as an integer.
    /// </summary>
    public enum TileFilter
    {
        /// <summary>Only occupied tile positions are selected</summary>
        PickOccupied,
        /// <summary>Only empty tile positions are selected</summary>
        PickEmpty,
        /// <summary>Only tile positions that have a specific sprite are selected</summary>
        PickSprite,
    }
}
