/*
 * Marker attribute with no members, flagged for Odin IncludeMyAttributes.
 */
using Sirenix.OdinInspector;

[IncludeMyAttributes]
public class DurationSuffix : System.Attribute { }
