/*
 * At Awake, collects the direct children of each wrapper; if the game manager allows it, these are
 * moved to the scene root when the game post-load event fires.
 */
using System.Collections.Generic;
using UnityEngine;

public class DetachGameObject : MonoBehaviour
{
    public List<GameObject> wrapperObjects;
    private List<GameObject> detachObjects;

    void Awake()
    {
        detachObjects = new List<GameObject>();
        foreach (GameObject wrapper in wrapperObjects)
        {
            // Only children present at Awake are captured, so children added later stay parented.
            foreach (Transform child in wrapper.transform)
            {
                detachObjects.Add(child.gameObject);
            }
        }
        if(GameManager.Instance.detachGameObject)
        {
            GameManager.GamePostLoaded += DetachObjects;
        }
    }

    private void OnDestroy()
    {
        // Removing a handler that was never added does nothing, so this is fine even when Awake
        // skipped the subscription.
        GameManager.GamePostLoaded -= DetachObjects;
    }

    private void DetachObjects()
    {
        foreach (GameObject go in detachObjects)
        {
            go.transform.SetParent(null);
        }
    }
}
