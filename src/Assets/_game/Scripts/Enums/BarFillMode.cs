/// <summary>
/// Lists the modes a bar can use to show how full it is.
/// </summary>
public enum BarFillMode
{
    Width,
    Scale,
    FillAmount,
    Height,
}
