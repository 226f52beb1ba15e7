// Stand-in for UnityEngine.Serialization, UnityEngine.Profiling and UnityEngine.UIElements (namespaces the scripts import), written for this project's scripts.
using System;

namespace UnityEngine.Serialization
{
	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : Attribute { public FormerlySerializedAsAttribute(string oldName) { } }
}

namespace UnityEngine.Profiling
{
	public static class Profiler
	{
		public static void BeginSample(string name) { }
		public static void EndSample() { }
	}
}

namespace UnityEngine.UIElements
{
	public class VisualElement { }
}
