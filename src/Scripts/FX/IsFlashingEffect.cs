/*
 * A component with no behaviour; its Awake is empty.
 */
using UnityEngine;

public class IsFlashingEffect : MonoBehaviour {

        void Awake() {
        }

}
