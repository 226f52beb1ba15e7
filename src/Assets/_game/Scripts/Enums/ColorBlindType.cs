/// <summary>
/// A colour-blind setting with two states: none or activated.
/// </summary>
public enum ColorBlindType
{
    None = 0,
    Activated = 1,
}
