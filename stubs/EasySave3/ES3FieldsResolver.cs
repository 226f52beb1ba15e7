// Part of the Easy Save 3 stand-in: writes objects by their serialized fields (public or [SerializeField], as Unity and ES3 do), not their properties.
using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using UnityEngine;

class ES3FieldsResolver : DefaultContractResolver
{
	protected override IList<JsonProperty> CreateProperties(Type type, MemberSerialization memberSerialization)
	{
		var properties = new List<JsonProperty>();
		for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
		{
			foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute)) || !(field.IsPublic || field.IsDefined(typeof(SerializeField), true))) continue;
				JsonProperty property = CreateProperty(field, memberSerialization);
				property.Readable = property.Writable = true;
				properties.Add(property);
			}
		}
		return properties;
	}
}
