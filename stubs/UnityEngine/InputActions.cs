// Stand-in for UnityEngine.InputSystem actions (InputAction, InputActionMap, InputActionAsset, bindings and their overrides), written for this project's scripts.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
	public enum InputActionType { Value, Button, PassThrough }

	public struct InputBinding
	{
		public Guid id { get; set; }
		public string path { get; set; }
		public string overridePath { get; set; }
		public string groups { get; set; }
		public string action { get; set; }
		public bool hasOverrides => overridePath != null;
		public string effectivePath => overridePath ?? path;
		public override string ToString() => (string.IsNullOrEmpty(action) ? "" : action + ":") + effectivePath + (string.IsNullOrEmpty(groups) ? "" : "[" + groups + "]");
	}

	public interface IInputActionCollection : IEnumerable<InputAction> { }

	public interface IInputActionCollection2 : IInputActionCollection { }

	public sealed class InputAction
	{
		public struct CallbackContext { }

		internal InputBinding[] m_Bindings = new InputBinding[0];
		object value;

		public InputAction(string name = null, InputActionType type = InputActionType.Value) { this.name = name; this.type = type; }

		public string name { get; }
		public InputActionType type { get; }
		public Guid id { get; internal set; } = Guid.NewGuid();
		public InputActionMap actionMap { get; internal set; }
		public ReadOnlyArray<InputBinding> bindings => new ReadOnlyArray<InputBinding>(m_Bindings);
		public bool enabled { get; private set; }

		public event Action<CallbackContext> started;
		public event Action<CallbackContext> performed;
		public event Action<CallbackContext> canceled;

		public TValue ReadValue<TValue>() where TValue : struct => value is TValue v ? v : default;

		public void Enable()
		{
			if (enabled) return;
			enabled = true;
		}

		// Stand-in only: what a device does to the action. Press/Release actuate a button with 1/0;
		// SetValue sets any value (Vector2 for sticks...). They run started/performed/canceled as Unity does and are ignored while disabled.
		public void Press() => SetValue(1f);
		public void Release() => Apply(null);
		public void SetValue<TValue>(TValue newValue) where TValue : struct => Apply(newValue);

		void Apply(object newValue)
		{
			if (!enabled) return;
			bool was = Actuated(value), now = Actuated(newValue);
			value = now ? newValue : null;
			if (type == InputActionType.PassThrough) { Fire(performed); return; }
			if (now && !was)
			{
				Fire(started);
				Fire(performed);
			}
			else if (now && type == InputActionType.Value) Fire(performed);
			else if (!now && was)
			{
				Fire(canceled);
			}
		}

		static bool Actuated(object v) => v != null && !v.Equals(Activator.CreateInstance(v.GetType()));

		void Fire(Action<CallbackContext> e)
		{
			// Callbacks get an empty default context in this stub, unlike Unity, whose
			// CallbackContext gives the action, its phase and the control that triggered it, and
			// can read the value.
			e?.Invoke(default);
		}

		public override string ToString() => actionMap != null ? actionMap.name + "/" + name : name;
	}

	public sealed class InputActionMap : IInputActionCollection2
	{
		internal InputAction[] m_Actions;

		public InputActionMap(string name) { this.name = name; m_Actions = new InputAction[0]; }

		public string name { get; }
		public Guid id { get; internal set; } = Guid.NewGuid();

		public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
		{
			var a = m_Actions.FirstOrDefault(x => Matches(x.name, x.id, actionNameOrId));
			if (a == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
			return a;
		}

		// A name (any case) or an id, with or without braces.
		internal static bool Matches(string name, Guid id, string nameOrId) => string.Equals(name, nameOrId, StringComparison.OrdinalIgnoreCase) || id.ToString() == nameOrId.Trim('{', '}');

		public void Enable() { foreach (var a in m_Actions) a.Enable(); }
		public IEnumerator<InputAction> GetEnumerator() => ((IEnumerable<InputAction>)m_Actions).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
		public override string ToString() => name;
	}

	public class InputActionAsset : ScriptableObject, IInputActionCollection2
	{
		InputActionMap[] m_ActionMaps = new InputActionMap[0];

		// Reads the .inputactions JSON: maps with actions and bindings.
		public static InputActionAsset FromJson(string json)
		{
			var root = JObject.Parse(json);
			var asset = CreateInstance<InputActionAsset>();
			asset.name = (string)root["name"];
			// The asset's controlSchemes are not read from the JSON in this stub, while Unity's
			// InputActionAsset keeps them.
			asset.m_ActionMaps = (root["maps"] as JArray ?? new JArray()).Select(m => ParseMap((JObject)m)).ToArray();
			return asset;
		}

		static InputActionMap ParseMap(JObject m)
		{
			var map = new InputActionMap((string)m["name"]);
			if (Guid.TryParse((string)m["id"], out var mapId)) map.id = mapId;
			map.m_Actions = (m["actions"] as JArray ?? new JArray()).Select(a =>
			{
				// Only an action's name, type and id are read here; Unity also reads its
				// interactions, processors and expectedControlType.
				var action = new InputAction((string)a["name"], Enum.TryParse((string)a["type"], out InputActionType t) ? t : InputActionType.Value)
				{ actionMap = map };
				if (Guid.TryParse((string)a["id"], out var aid)) action.id = aid;
				return action;
			}).ToArray();
			var perAction = map.m_Actions.ToDictionary(a => a, a => new List<InputBinding>());
			InputAction lastAction = null;
			foreach (JObject b in m["bindings"] as JArray ?? new JArray())
			{
				var actionName = (string)b["action"];
				var action = map.m_Actions.FirstOrDefault(a => a.name == actionName || a.id.ToString() == actionName?.Trim('{', '}'));
				bool part = (bool?)b["isPartOfComposite"] ?? false;
				if (action == null && part) action = lastAction;
				if (action == null) continue;
				lastAction = action;
				var list = perAction[action];
				// Only path, groups, action and id are kept for a binding in this stub; Unity's
				// InputBinding also holds the binding's name, interactions, processors and its
				// composite flags.
				var binding = new InputBinding
				{
					path = (string)b["path"],
					groups = (string)b["groups"], action = action.name,
					id = Guid.TryParse((string)b["id"], out var bid) ? bid : StableId(map.name + "/" + action.name + "/" + list.Count),
				};
				list.Add(binding);
			}
			foreach (var a in map.m_Actions) a.m_Bindings = perAction[a].ToArray();
			return map;
		}

		static Guid StableId(string key) => new Guid(System.Security.Cryptography.MD5.HashData(System.Text.Encoding.UTF8.GetBytes(key)));

		public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
		{
			var map = m_ActionMaps.FirstOrDefault(m => InputActionMap.Matches(m.name, m.id, nameOrId));
			if (map == null && throwIfNotFound) throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
			return map;
		}

		// "Map/Action", an action name (first map that has it) or an action id.
		public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
		{
			InputAction action = null;
			int slash = actionNameOrId.IndexOf('/');
			if (slash > 0) action = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
			else foreach (var m in m_ActionMaps) if ((action = m.FindAction(actionNameOrId)) != null) break;
			if (action == null && throwIfNotFound) throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
			return action;
		}

		public void Enable() { foreach (var m in m_ActionMaps) m.Enable(); }
		public IEnumerator<InputAction> GetEnumerator() => m_ActionMaps.SelectMany(m => m.m_Actions).GetEnumerator();
		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}

// In Unity this class is in UnityEngine.InputSystem; the scripts call its extensions on Controls without that using line, so it lives in the global namespace here.
public static class InputActionRebindingExtensions
{
	public static void ApplyBindingOverride(this InputAction action, int bindingIndex, string path) => action.m_Bindings[bindingIndex].overridePath = path;

	public static void RemoveAllBindingOverrides(this IInputActionCollection2 actions)
	{
		foreach (var a in actions)
			for (int i = 0; i < a.m_Bindings.Length; i++) a.m_Bindings[i].overridePath = null;
	}

	// {"bindings":[{"action":"Map/Action","id":"<binding id>","path":"<override path>","interactions":"","processors":""}]}
	public static string SaveBindingOverridesAsJson(this IInputActionCollection2 actions)
	{
		var list = new JArray();
		foreach (var a in actions)
			foreach (var b in a.m_Bindings)
				if (b.hasOverrides)
					list.Add(new JObject { ["action"] = a.ToString(), ["id"] = b.id.ToString(), ["path"] = b.overridePath, ["interactions"] = "", ["processors"] = "" });
		return new JObject { ["bindings"] = list }.ToString(Newtonsoft.Json.Formatting.None);
	}

	public static void LoadBindingOverridesFromJson(this IInputActionCollection2 actions, string json, bool removeExisting = true)
	{
		if (removeExisting) actions.RemoveAllBindingOverrides();
		foreach (var e in JObject.Parse(json)["bindings"] as JArray ?? new JArray())
		{
			var id = Guid.TryParse((string)e["id"], out var g) ? g : Guid.Empty;
			foreach (var a in actions)
				for (int i = 0; i < a.m_Bindings.Length; i++)
					if (a.m_Bindings[i].id == id) a.m_Bindings[i].overridePath = (string)e["path"];
		}
	}
}
