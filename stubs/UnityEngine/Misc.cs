// Stand-in for UnityEngine.Serialization, UnityEngine.Profiling and UnityEngine.UIElements (namespaces the scripts import), plus the reset of the modules' statics, written for this project's scripts.
using System;

namespace UnityEngine
{
	// Stand-in only: gives the modules' statics (devices, UI selection, display) back their fresh-world values; Engine.Reset calls it.
	internal static class ModulesState
	{
		internal static void Reset()
		{
			InputSystem.InputSystem.ResetDevices();
			UI.Selectable.all.Clear();
			EventSystems.EventSystem.current = null;
			Screen.Reset();
			QualitySettings.vSyncCount = 0;
		}
	}
}

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute { }
}

namespace UnityEngine.Profiling
{
	// Only imported by the scripts; keeps the namespace.
	public static class Profiler { }
}

namespace UnityEngine.UIElements
{
	// Only imported by the scripts; keeps the namespace.
	public class VisualElement { }
}
