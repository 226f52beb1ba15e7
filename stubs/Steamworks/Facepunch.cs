// Stand-in for the Facepunch.Steamworks namespace that a script imports (it uses nothing from it).
namespace Facepunch.Steamworks
{
	internal static class Namespace { }
}
