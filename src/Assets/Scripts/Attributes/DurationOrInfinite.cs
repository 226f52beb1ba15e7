/*
 * Member-less marker attribute registered with Odin's IncludeMyAttributes.
 */
using Sirenix.OdinInspector;

[IncludeMyAttributes]
public class DurationOrInfinite : System.Attribute { }
