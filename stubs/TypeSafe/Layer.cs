// Stand-in for the TypeSafe runtime's Layer (a named physics layer of the generated SRLayers).
namespace TypeSafe
{
	public sealed class Layer
	{
		public readonly string name;
		public readonly int index;

		public Layer(string name, int index)
		{
			this.name = name;
			this.index = index;
		}

		public static implicit operator int(Layer layer) => layer.index;
	}
}
