// Stand-in for UnityEngine.Resources (Unity engine core): assets are JSON files under Resources/ beside the program, filling the serialized fields of a new instance. Written for this project's scripts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;

namespace UnityEngine
{
	public static class Resources
	{
		internal static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();

		public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;

		public static Object Load(string path, Type type)
		{
			if (typeof(Component).IsAssignableFrom(type)) return (Load(path, typeof(GameObject)) as GameObject)?.GetComponent(type);
			if (cache.TryGetValue((path, type), out Object hit) && hit != null) return hit;
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".json");
			if (!File.Exists(file)) return null;
			JToken json = JToken.Parse(File.ReadAllText(file));
			string name = Path.GetFileName(path);
			Object asset;
			if (typeof(ScriptableObject).IsAssignableFrom(type))
				asset = ScriptableObject.Create(type, so => { Fill(json, so); so.name = name; });
			else if (type == typeof(GameObject))
				asset = Prefabs.Build(json, name);
			else
			{
				asset = (Object)Activator.CreateInstance(type, true);
				Fill(json, asset);
				asset.name = name;
			}
			return cache[(path, type)] = asset;
		}

		internal static readonly JsonSerializer Serializer = JsonSerializer.Create(new JsonSerializerSettings
		{
			ContractResolver = new FieldsResolver(),
			ObjectCreationHandling = ObjectCreationHandling.Replace,
			Converters = { new Newtonsoft.Json.Converters.StringEnumConverter(), new AssetReferenceConverter() },
		});

		internal static void Fill(JToken json, object target)
		{
			using JsonReader reader = json.CreateReader();
			Serializer.Populate(reader, target);
		}

		// Serialized fields only, as Unity serializes them: public or [SerializeField] (or Odin's [OdinSerialize]), in the class and its bases.
		class FieldsResolver : DefaultContractResolver
		{
			protected override List<MemberInfo> GetSerializableMembers(Type objectType)
			{
				List<MemberInfo> members = new List<MemberInfo>();
				// Fields of nested classes are read here whether or not the class is marked
				// [Serializable], and a public Dictionary field is filled too, whereas Unity
				// serializes neither.
				for (Type t = objectType; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object); t = t.BaseType)
					foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (!f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly && (f.IsPublic || f.GetCustomAttributes().Any(a => a is SerializeField || a is JsonPropertyAttribute || a.GetType().Name == "OdinSerializeAttribute")))
							members.Add(f);
				return members;
			}

			protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
			{
				JsonProperty p = base.CreateProperty(member, memberSerialization);
				p.Readable = p.Writable = true;
				return p;
			}

			protected override JsonObjectContract CreateObjectContract(Type objectType)
			{
				JsonObjectContract c = base.CreateObjectContract(objectType);
				if (c.DefaultCreator == null && !objectType.IsAbstract && !objectType.IsInterface)
					c.DefaultCreator = () => System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(objectType);
				return c;
			}
		}

		// Art that isn't shipped (a sprite, a material, a clip named by its path) is a blank asset of that name.
		static Object Blank(string path, Type type)
		{
			if (type == typeof(GameObject) || type.IsAbstract || typeof(Component).IsAssignableFrom(type) || typeof(ScriptableObject).IsAssignableFrom(type)) return null;
			Object blank = (Object)Activator.CreateInstance(type, true);
			blank.name = Path.GetFileName(path);
			return blank;
		}

		// A field holding an asset (Sprite, another data asset...) is written as its Resources path.
		class AssetReferenceConverter : JsonConverter
		{
			public override bool CanConvert(Type objectType) => typeof(Object).IsAssignableFrom(objectType);
			public override bool CanWrite => false;
			public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) => throw new NotSupportedException();

			public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
			{
				if (reader.TokenType == JsonToken.Null) return null;
				if (reader.TokenType == JsonToken.String)
				{
					string path = (string)reader.Value;
					// A path that names no shipped asset still gives a blank object of the field's
					// type here, unless that type is a GameObject, a component, a ScriptableObject
					// or abstract, whereas Unity leaves a reference to an absent asset null.
					return Prefabs.Find(path, objectType) ?? Load(path, objectType) ?? Blank(path, objectType);
				}
				JToken token = JToken.Load(reader);
				if (objectType == typeof(GameObject) || typeof(Component).IsAssignableFrom(objectType))
				{
					GameObject prefab = Prefabs.Build(token, "");
					return objectType == typeof(GameObject) ? prefab : prefab.GetComponent(objectType);
				}
				Object obj = typeof(ScriptableObject).IsAssignableFrom(objectType)
					? ScriptableObject.Create(objectType, so => Fill(token, so))
					: (Object)Activator.CreateInstance(objectType, true);
				if (obj is not ScriptableObject) Fill(token, obj);
				if (token["name"] != null) obj.name = (string)token["name"];
				return obj;
			}
		}
	}

	// Prefab assets: {"name", "active", "tag", "layer", "position", "eulerAngles", "scale", "components": [{"type": "ClassName", "enabled", fields...}], "children": [...]}.
	// They are not part of any scene: no lifecycle until they are instantiated.
	internal static class Prefabs
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		static GameObject current;

		internal static GameObject Build(JToken json, string name)
		{
			GameObject outer = current;
			List<(Component, JObject)> fills = new List<(Component, JObject)>();
			Engine.assetDepth++;
			try
			{
				GameObject root = current = Node(json, name, fills);
				foreach (var (component, fields) in fills) Resources.Fill(fields, component);
				return root;
			}
			finally { Engine.assetDepth--; current = outer; }
		}

		// A reference inside a prefab is written as the path of the object from the prefab's root ("." for the root itself).
		internal static Object Find(string path, Type type)
		{
			if (current == null || (type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(type))) return null;
			Transform t = path == "." ? current.transform : current.transform.Find(path);
			if (t == null) return null;
			return type == typeof(GameObject) ? t.gameObject : t.GetComponent(type);
		}

		static GameObject Node(JToken json, string name, List<(Component, JObject)> fills)
		{
			GameObject go = new GameObject((string)json["name"] ?? name);
			if (json["tag"] != null) go.tag = (string)json["tag"];
			if (json["layer"] != null) go.layer = (int)json["layer"];
			Transform t = go.transform;
			if (json["position"] != null) t.localPosition = json["position"].ToObject<Vector3>(Resources.Serializer);
			if (json["eulerAngles"] != null) t.localEulerAngles = json["eulerAngles"].ToObject<Vector3>(Resources.Serializer);
			if (json["scale"] != null) t.localScale = json["scale"].ToObject<Vector3>(Resources.Serializer);
			foreach (JToken c in json["components"] ?? new JArray())
			{
				Type type = FindType((string)c["type"]);
				Component component = go.AddComponent(type);
				JObject fields = (JObject)c.DeepClone();
				fields.Remove("type");
				if (fields.Remove("enabled", out JToken enabled) && component is Behaviour b) b.enabled = (bool)enabled;
				fills.Add((component, fields));
			}
			foreach (JToken child in json["children"] ?? new JArray())
				Node(child, "GameObject", fills).transform.SetParent(t, false);
			if (json["active"] != null && !(bool)json["active"]) go.SetActive(false);
			return go;
		}

		static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type hit)) return hit;
			Type found = AppDomain.CurrentDomain.GetAssemblies().SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(x => x != null); } })
				.FirstOrDefault(x => typeof(Component).IsAssignableFrom(x) && (x.FullName == name || x.Name == name));
			return types[name] = found ?? throw new ArgumentException("Unknown component type " + name);
		}
	}
}
