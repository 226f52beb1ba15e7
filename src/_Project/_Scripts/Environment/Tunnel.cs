/// <summary>
/// A transition through an underground tunnel: the player comes out at the entry point of the other end.
/// </summary>
public class Tunnel : Transition
{
}
