/// <summary>
/// String constants whose values equal their names, so callers can name animator states without
/// repeating literals.
/// </summary>
public static class AnimatorState
{
    public const string Idle = "Idle";
    public const string LeanLeft = "LeanLeft";
    public const string LeanRight = "LeanRight";
    public const string Dash = "Dash";
    public const string DashMirror = "DashMirror";
}
