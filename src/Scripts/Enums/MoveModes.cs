/// <summary>
/// Movement modes for grid movers and for Perlin-noise movers.
/// </summary>
public enum GridMoveMode
{
    Bounce,
    Follow,
    FollowRandom,
    Independant,
    Random,
}

public enum PerlinMoveMode
{
    AroundInitialPos,
    Additive,
}
