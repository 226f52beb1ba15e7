/// <summary>
/// Four directions with implicit values: Right 0, Left 1, Up 2, Down 3.
/// </summary>
public enum Direction
{
    Right,
    Left,
    Up,
    Down,
}
