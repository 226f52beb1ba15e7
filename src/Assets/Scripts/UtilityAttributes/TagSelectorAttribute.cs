/*
 * Attribute for marking serialized fields, with one opt-in flag defaulting to false.
 */
using UnityEngine;

public class TagSelectorAttribute : PropertyAttribute
{

    public bool UseDefaultTagFieldDrawer = false;
}
