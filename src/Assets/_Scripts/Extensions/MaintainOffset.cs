/*
 * Each frame, places the object at its parent's world position plus its initial local position,
 * ignoring parent rotation and scale.
 */
using UnityEngine;

public class MaintainOffset : MonoBehaviour
{
    private Vector3 baseOffset;

    private void Awake()
    {
        baseOffset = transform.localPosition;
    }

    private void Update()
    {
        transform.position = transform.parent.position + baseOffset;
    }
}
