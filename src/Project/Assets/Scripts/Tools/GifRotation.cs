/*
 * Rotates the object around Z at angle degrees per second of smoothed frame time.
 */
using UnityEngine;

public class GifRotation : MonoBehaviour
{
    [SerializeField] private float angle;
    private void Update() => transform.SetLocalEulerZ(transform.eulerAngles.z + angle * Time.smoothDeltaTime);
}
