/*
 * Component storing a single input device type, set per object.
 */
using UnityEngine;

public class SGButtonData : MonoBehaviour
{
	public InputDeviceType OnlyForDevice;
}
