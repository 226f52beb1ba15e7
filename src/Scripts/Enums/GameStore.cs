/// <summary>
/// Four storefronts with implicit values, from Steam at 0 to Standalone at 3.
/// </summary>
public enum GameStore
{
    Steam,
    Kartridge,
    Gog,
    Standalone,
}
