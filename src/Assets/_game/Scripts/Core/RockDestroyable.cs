/// <summary>
/// A rock blocking the way, broken by shots or bombs.
/// </summary>
public class RockDestroyable : WorldDestroyable
{
}
