// Stand-in for the TypeSafe runtime's InputAxis (a named axis of Unity's old input manager, listed in SRInput).
namespace TypeSafe
{
	public sealed class InputAxis
	{
		public InputAxis(string name) { }
	}
}
