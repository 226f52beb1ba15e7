/// <summary>
/// Interaction kinds with explicit values; None (0) is the default value.
/// </summary>
public enum Interaction
{
    None = 0,
    Trade = 1,
    Heal = 2,
    Repair = 3,
    DisplayOnly = 4,
    Scan = 5,
    Unlock = 6,
    RenouncePower = 7,
}
