// Stand-in for the TypeSafe runtime's Scene (a build scene of the generated SRScenes: name and build index).
namespace TypeSafe
{
	public sealed class Scene
	{
		public readonly string name;
		public readonly int index;

		public Scene(string name, int index)
		{
			this.name = name;
			this.index = index;
		}

		public static implicit operator int(Scene scene) => scene.index;
	}
}
