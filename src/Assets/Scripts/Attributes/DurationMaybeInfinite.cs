/*
 * Empty marker attribute, handled by Odin through IncludeMyAttributes.
 */
using Sirenix.OdinInspector;

[IncludeMyAttributes]
public class DurationMaybeInfinite : System.Attribute { }
