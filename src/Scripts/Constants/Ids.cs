/// <summary> String ids of world states and input prompts. </summary>
public static class Ids
{
    public const string CreditSeen = "CreditSeen";
    public const string Dungeon5Destroyed = "Dungeon5Destroyed";
    public const string Interact = "Interact";
    public const string JunkyardReached = "JunkyardReached";
    public const string LorePickupGiven = "LorePickupGiven";
    public const string LoreTablet = "LoreTablet";
    public const string LoreTabletRead = "LoreTabletRead";
    public const string Read = "Read";
}
