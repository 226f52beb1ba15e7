/// <summary>
/// A breakable wall, often hiding a secret.
/// </summary>
public class WallDestroyable : WorldDestroyable
{
}
