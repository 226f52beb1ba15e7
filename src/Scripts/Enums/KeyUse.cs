/// <summary>
/// Key uses with explicit values, so their stored numbers stay fixed.
/// </summary>
public enum KeyUse
{
    None = 0,
    Normal = 1,
    Boss = 2,
    Scarab = 3,
    Darker = 4,
    FinalBoss = 5,
    Give = 6,
    StartBase = 7,
}
