/// <summary>
/// Two bullet variation modes: Scripted is 0, the default, and Random is 1.
/// </summary>
public enum BulletVariation
{
    Scripted,
    Random,
}
