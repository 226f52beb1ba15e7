// Stand-in for the copying behind UnityEngine.Object.Instantiate (Unity engine core): deep copy of an object tree, references inside the copy pointing into the copy. Written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		static readonly Assembly standIns = typeof(Object).Assembly;

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (original is ScriptableObject so)
				return ScriptableObject.Create(so.GetType(), copy => { CopyFields(so, copy, map); copy.name = so.name + "(Clone)"; });
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null)
			{
				Object plain = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, plain, map);
				plain.name = original.name + "(Clone)";
				return plain;
			}
			Engine.BeginDefer();
			GameObject copy;
			try
			{
				copy = CopyTree(source, map);
				copy.name = source.name + "(Clone)";
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && pair.Value is Component to && from is not Transform)
						CopyFields(from, to, map);
				Transform t = copy.transform, s = source.transform;
				t.position = s.position;
				t.rotation = s.rotation;
				if (parent != null)
				{
					t.SetParent(parent, worldSpace);
					if (!worldSpace) { t.localPosition = s.localPosition; t.localRotation = s.localRotation; t.localScale = s.localScale; }
				}
				if (position.HasValue) t.position = position.Value;
				if (rotation.HasValue) t.rotation = rotation.Value;
			}
			finally { Engine.EndDefer(); }
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform);
			map[source] = copy;
			copy.tag = source.tag;
			copy.layer = source.layer;
			if (!source.activeSelf) copy.SetActive(false);
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition; ct.localRotation = st.localRotation; ct.localScale = st.localScale;
			// Only sizeDelta of a RectTransform is carried to the copy in this stub; Unity's copy
			// also keeps its anchors, pivot and anchored position.
			if (st is RectTransform sr && ct is RectTransform cr)
			{
				cr.sizeDelta = sr.sizeDelta;
			}
			foreach (Component c in source.components.ToArray())
			{
				if (c is Transform || c.destroyed) continue;
				Component cc = copy.AddComponentInternal(c.GetType());
				if (c is Behaviour b) ((Behaviour)cc).SetEnabledRaw(b.enabled);
				map[c] = cc;
				Engine.Added(cc);
			}
			foreach (Transform child in st.children.ToArray())
				CopyTree(child.gameObject, map).transform.SetParent(ct, false);
			return copy;
		}

		static bool Internal(Type t) => t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(ScriptableObject) || t == typeof(Transform);

		static bool Serialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || typeof(Delegate).IsAssignableFrom(f.FieldType)) return false;
			if (f.DeclaringType.Assembly == standIns) return true;
			return f.IsPublic || f.GetCustomAttributes().Any(a => a is SerializeField || a.GetType().Name == "OdinSerializeAttribute");
		}

		// A type's serialized fields, looked up once per type.
		static readonly Dictionary<Type, FieldInfo[]> fields = new Dictionary<Type, FieldInfo[]>();

		internal static IEnumerable<FieldInfo> Fields(Type type)
		{
			if (fields.TryGetValue(type, out FieldInfo[] hit)) return hit;
			List<FieldInfo> list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(object) && !Internal(t); t = t.BaseType)
				list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(Serialized));
			return fields[type] = list.ToArray();
		}

		// Unity gives a new script's serialized fields their empty values: "" for strings, empty arrays and lists, new [Serializable] objects.
		internal static void FillEmpty(object target, int depth = 0)
		{
			foreach (FieldInfo f in Fields(target.GetType()))
			{
				Type t = f.FieldType;
				if (f.DeclaringType.Assembly == standIns || f.GetValue(target) != null || depth > 7) continue;
				object v = t == typeof(string) ? "" : t.IsArray ? Array.CreateInstance(t.GetElementType(), 0)
					: t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? Activator.CreateInstance(t)
					: t.IsClass && t.IsSerializable && !typeof(Object).IsAssignableFrom(t) && t.Assembly != typeof(object).Assembly && t.GetConstructor(Type.EmptyTypes) != null ? Activator.CreateInstance(t) : null;
				if (v == null) continue;
				f.SetValue(target, v);
				if (!(v is string) && !(v is IList)) FillEmpty(v, depth + 1);
			}
		}

		static readonly object Skip = new object();

		static void CopyFields(object from, object to, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(from.GetType()))
				Set(f, to, CloneValue(f.GetValue(from), map));
		}

		static void Set(FieldInfo f, object target, object value)
		{
			if (value != Skip) f.SetValue(target, value);
		}

		// Values that Unity does not serialize (delegates, non-[Serializable] classes, runtime-only system objects) are not carried to the copy.
		static object CloneValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out object mapped) ? mapped : o;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (v is Delegate) return Skip;
			if (t.IsValueType && (t.Assembly == standIns || !t.IsSerializable || t.Assembly == typeof(object).Assembly)) return v;
			// A plain object reached twice maps to one copy here, cycles included; Unity
			// serializes [Serializable] classes inline by value (without SerializeReference), so
			// its copy holds separate objects.
			if (!t.IsValueType && map.TryGetValue(v, out object done)) return done;
			if (v is Array array)
			{
				Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
				map[v] = copy;
				for (int i = 0; i < array.Length; i++)
				{
					object item = CloneValue(array.GetValue(i), map);
					if (item != Skip) copy.SetValue(item, i);
				}
				return copy;
			}
			// Generic dictionaries are copied here as well, while Unity's own serializer does not
			// serialize dictionaries, so Unity's copy does not get their entries.
			if (t.IsGenericType && (v is IList || v is IDictionary))
			{
				object copy = Activator.CreateInstance(t);
				map[v] = copy;
				if (v is IList list)
				{
					foreach (object item in list)
					{
						object c = CloneValue(item, map);
						if (c != Skip) ((IList)copy).Add(c);
					}
				}
				else
					foreach (DictionaryEntry e in (IDictionary)v)
					{
						object key = CloneValue(e.Key, map), value = CloneValue(e.Value, map);
						if (key != Skip && value != Skip) ((IDictionary)copy)[key] = value;
					}
				return copy;
			}
			if (t.Assembly != standIns && (!t.IsSerializable || t.Assembly == typeof(object).Assembly || t.Assembly.GetName().Name.StartsWith("System"))) return Skip;
			object clone = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			if (!t.IsValueType) map[v] = clone;
			foreach (FieldInfo f in AllFields(t))
				Set(f, clone, CloneValue(f.GetValue(v), map));
			return clone;
		}

		static IEnumerable<FieldInfo> AllFields(Type type)
		{
			for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (!f.IsStatic && !f.IsDefined(typeof(NonSerializedAttribute)) && !typeof(Delegate).IsAssignableFrom(f.FieldType) && (t.Assembly == standIns || Serialized(f))) yield return f;
		}
	}
}
