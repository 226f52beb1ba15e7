/*
 * Declares an edit-mode component that has no members or behaviour.
 */
using UnityEngine;
using UnityEngine.Rendering.Universal;

[ExecuteInEditMode]
public class ScrollingLayerSorter : MonoBehaviour
{
}
