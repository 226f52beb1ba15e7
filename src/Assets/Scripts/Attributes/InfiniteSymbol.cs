/*
 * Empty attribute class, marked with Odin's IncludeMyAttributes.
 */
using Sirenix.OdinInspector;

[IncludeMyAttributes]
public class InfiniteSymbol : System.Attribute { }
