// Stand-in for Odin Inspector and Odin Serializer (Sirenix.OdinInspector, Sirenix.Serialization), written for this project's scripts.
using System;
using UnityEngine;

namespace Sirenix.OdinInspector
{
	// Odin's editor-only marker: an attribute class carrying it passes on its own attributes.
	[AttributeUsage(AttributeTargets.Class)]
	public class IncludeMyAttributesAttribute : Attribute { }

	public class SerializedScriptableObject : ScriptableObject { }
}

namespace Sirenix.Serialization
{
	[AttributeUsage(AttributeTargets.Field | AttributeTargets.Property)]
	public class OdinSerializeAttribute : Attribute { }
}
