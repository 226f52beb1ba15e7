/*
 * Four screen directions plus None, numbered zero through four.
 */
namespace CA
{
    public enum Vector4D
    {
        Right,
        Left,
        Up,
        Down,
        None
    }
}
