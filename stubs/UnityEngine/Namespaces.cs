// Stand-in for UnityEngine.Serialization, UnityEngine.Profiling and UnityEngine.UIElements (Unity engine core): the scripts import these namespaces; only these members exist.
namespace UnityEngine.Serialization
{
	[System.AttributeUsage(System.AttributeTargets.Field, AllowMultiple = true)]
	public class FormerlySerializedAsAttribute : System.Attribute
	{
		public FormerlySerializedAsAttribute(string oldName) => this.oldName = oldName;
		public string oldName { get; }
	}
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
	internal static class NamespaceMarker { }
}
