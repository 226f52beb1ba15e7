/*
 * An empty MonoBehaviour that declares no fields or methods of its own.
 */
using UnityEngine;

public class DecorationPickupStand : MonoBehaviour
{
}
