// Stand-in for UnityEngine.GameObject (Unity engine core), written for this project's scripts.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal int sceneHandle;
		internal bool isAsset;
		bool active = true;
		string tagName = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, (Type[])null) { }
		public GameObject(string name, params Type[] components) : this(name, false)
		{
			if (components != null) foreach (Type t in components) AddComponent(t);
		}

		internal GameObject(string name, bool rect)
		{
			this.name = name;
			sceneHandle = SceneManager.CurrentBuildHandle;
			AddComponentInternal(rect ? typeof(RectTransform) : typeof(Transform));
			Engine.Created(this);
		}

		public Transform transform { get; private set; }
		public GameObject gameObject => this;
		/// <summary>
		/// Any int is kept here; Unity rejects a layer outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is accepted, and null or empty becomes Untagged; Unity throws when the tag is
		/// not defined in the project's tag list.
		/// </summary>
		public string tag { get => tagName; set => tagName = string.IsNullOrEmpty(value) ? "Untagged" : value; }
		public bool CompareTag(string tag) => tagName == tag;
		public Scene scene => new Scene(transform.root.gameObject.sceneHandle);

		public bool activeSelf => active;
		public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public void SetActive(bool value)
		{
			if (active == value) return;
			bool before = activeInHierarchy;
			active = value;
			Engine.ActiveChanged(this, before);
		}

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

		public Component AddComponent(Type type)
		{
			foreach (RequireComponent req in type.GetCustomAttributes<RequireComponent>(true))
				if (GetComponent(req.m_Type0) == null) AddComponent(req.m_Type0);
			if (type == typeof(RectTransform) || type == typeof(Transform))
			{
				if (type == typeof(RectTransform) && transform is not RectTransform)
				{
					Transform old = transform;
					transform = null;
					components.Remove(old);
					old.MoveTo((Transform)AddComponentInternal(type));
					components.Remove(transform);
					components.Insert(0, transform);
					old.destroyed = true;
				}
				return transform;
			}
			Component c = AddComponentInternal(type);
			Engine.Added(c);
			return c;
		}

		internal Component AddComponentInternal(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			Cloner.FillEmpty(c);
			c.owner = this;
			components.Add(c);
			if (c is Transform tr && transform == null) transform = tr;
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) if (!c.destroyed && c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

		public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
		public T GetComponentInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).FirstOrDefault();
		public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
		public T[] GetComponentsInChildren<T>(bool includeInactive) => InChildren<T>(includeInactive).ToArray();

		IEnumerable<T> InChildren<T>(bool includeInactive)
		{
			if (!includeInactive && !activeInHierarchy) yield break;
			foreach (T t in GetComponents<T>()) yield return t;
			foreach (Transform child in transform.children.ToArray())
				foreach (T t in child.gameObject.InChildren<T>(includeInactive)) yield return t;
		}

		public T GetComponentInParent<T>() => GetComponentInParent<T>(false);
		public T GetComponentInParent<T>(bool includeInactive) => InParent<T>(includeInactive).FirstOrDefault();

		IEnumerable<T> InParent<T>(bool includeInactive)
		{
			for (Transform t = transform; t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy)
					foreach (T c in t.gameObject.GetComponents<T>()) yield return c;
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || !go.activeInHierarchy) continue;
				if (name.Contains('/'))
				{
					string path = name.TrimStart('/');
					int slash = path.IndexOf('/');
					if (go.transform.parent == null && go.name == path.Substring(0, slash))
					{
						Transform t = go.transform.Find(path.Substring(slash + 1));
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				}
				else if (go.name == name) return go;
			}
			return null;
		}
	}
}
