/*
 * Hides this object when the linked destroyable is destroyed or is loaded as destroyed. Without a
 * linked destroyable, it is never changed.
 */
using UnityEngine;

public class BulletBlocker : MonoBehaviour {
    [SerializeField]
    private Destroyable destroyable;

    public bool PlaySound = true;
    
    private void Awake() {
        if (destroyable != null) {
            destroyable.Destroyed += onDestroyed;
            destroyable.StateLoaded += onStateLoaded;
        }
    }

    private void onDestroyed() {
        gameObject.SetActive(false);
    }
    
    private void onStateLoaded() {
        gameObject.SetActive(!destroyable.IsDestroyed);
    }
}
