// Stand-in for UnityEngine's renderers, sprites, materials, shaders and textures (Unity engine modules), written for this project's scripts.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Renderer : Component
	{
		Material shared, instance;
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public int sortingOrder { get; set; }
		// As in Unity, reading material gives this renderer its own copy of the shared one.
		public Material material { get => instance ??= new Material(shared); set => instance = value; }
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite { get; set; }
		public Color color { get; set; } = Color.white;
		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public Vector2 size { get; set; } = Vector2.one;
	}

	public class SpriteMask : Renderer { public Sprite sprite { get; set; } }

	public class TrailRenderer : Renderer
	{
		public bool emitting { get; set; } = true;
		public void Clear() { }
	}

	public class LineRenderer : Renderer
	{
		Vector3[] positions = new Vector3[2];
		public float startWidth { get; set; } = 1;
		public Color startColor { get; set; } = Color.white;
		public void SetPosition(int index, Vector3 position) => positions[index] = position;
		public Vector3 GetPosition(int index) => positions[index];
	}

	public class MeshRenderer : Renderer { }

	public class Sprite : Object
	{
		public Rect rect { get; set; }
	}

	public class Texture2D : Object { }

	public class Shader : Object
	{
		static readonly Dictionary<string, int> ids = new Dictionary<string, int>();
		public static int PropertyToID(string name) => ids.TryGetValue(name, out var id) ? id : ids[name] = ids.Count + 1;
	}

	// Holds the properties set on it; HasProperty answers for the properties that were set (a host sets those its shader has).
	public class Material : Object
	{
		readonly Dictionary<int, object> props = new Dictionary<int, object>();

		public Material(Material source)
		{
			if (source == null) return;
			name = source.name;
			foreach (var p in source.props) props[p.Key] = p.Value;
		}

		public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

		public bool HasProperty(string name) => props.ContainsKey(Shader.PropertyToID(name));
		public void SetFloat(string name, float value) => props[Shader.PropertyToID(name)] = value;
		public float GetFloat(string name) => Get<float>(Shader.PropertyToID(name));
		public int GetInt(string name) => (int)GetFloat(name);
		public void SetColor(string name, Color value) => props[Shader.PropertyToID(name)] = value;
		public Color GetColor(string name) => Get<Color>(Shader.PropertyToID(name));
		public void SetVector(string name, Vector4 value) => props[Shader.PropertyToID(name)] = value;

		T Get<T>(int id) => props.TryGetValue(id, out var v) && v is T t ? t : default;
	}
}
