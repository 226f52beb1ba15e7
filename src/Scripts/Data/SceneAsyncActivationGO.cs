using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>Can be used to load scenes of 10s of millions vertices (we had to do it at some point in raldalix), made to temporarily deactivate GO like npc through their children holder.<br></br>
/// IMPORTANT <br></br>
/// - Default LOD must be enabled (global must also have all LODs) <br></br>
/// - No canvas can be used (no UI or world canvas) <br></br>
/// - No tilemap can be used (kind of canvas) <br></br>
/// - PostProcess volumes cannot be used <br></br>
/// - Non persistent scene must have: <br></br>
///     - module enabled as load link will query GO from other scene or will refer to Manager.Instance elswere <br></br>
///     - Awake : save reference or disable GO like camera that doesn't need to be seen (will be enabled again when activated)
///     - Start : activate reference
/// 
/// - Additive scenes need a manager to regroup all GO + need Start() to activate missing references <br></br>
/// -  Co-op version is very different as all scene need to be loaded and none of the wrappers activated <br></br>
/// 
/// Macro process: <br></br>
/// - Load new scene + save needed GO in "Starter" script (components that will be used when activated like camera) + disable GO that must be hidden
/// - Example of name: [WorldPassage], [WorldCel1], [WorldCel2], [WorldCaveBeach1],...
/// </summary>
public class SceneAsyncActivationGO : MonoBehaviour
{
    /// <summary>GO that needs to be activated AFTER loading a scene, shouldn't be inside SceneManager.Activate</summary>
    public List<GameObject> wrapperObjects;


    public float Progress { get; set; }


    void Awake()
    {
        Progress = 0;
    }

    public void StartActivation()
    {
        // Unity stops this coroutine if this GameObject is deactivated, which can leave the
        // activation partial.
        StartCoroutine(AsyncActivation());
    }
    /// <summary>Dont activate wrapper alls at once, names are confusing: "parent Game Object of other game objects"</summary>
    IEnumerator AsyncActivation()
    {
        // Enumerating a Transform yields only direct children, so deeper descendants appear along
        // with their parent.
        List<GameObject> childGO = new List<GameObject>();
        foreach (GameObject parentGO in wrapperObjects)
        {
            foreach (Transform childTransform in parentGO.transform)
            {
                childGO.Add(childTransform.gameObject);
            }
        }

        int numTotal = childGO.Count;
        int numActivated = 0;
        // With 4 per frame, 10 children yield after the 4th and 8th, and the last 2 finish on the
        // next frame.
        int numByFrame = 4;
        foreach (GameObject go in childGO)
        {
            go.SetActive(true);
            // With no children the loop never runs, so this never divides by zero. Example: the
            // 3rd of 8 gives 0.375.
            Progress = (float)++numActivated / numTotal;

            if (numActivated % numByFrame == 0)
            {
                yield return null; // let the engine run after each batch of activations
            }
        }

        // Guarantees 1 even when the wrappers have no children.
        Progress = 1f;
    }


    #region Debug
    /// <summary>
    /// Activates every child in a single frame, without the batching done by AsyncActivation, and
    /// leaves Progress untouched.
    /// </summary>
    [ContextMenu("Enable GO")]
    public void ActivateGO()
    {
        foreach (GameObject parentGO in wrapperObjects)
        {
            foreach (Transform childTransform in parentGO.transform)
            {
                childTransform.gameObject.SetActive(true);
            }
        }
    }

    [ContextMenu("Disable GO")]
    public void DeactivateGO()
    {
        foreach (GameObject parentGO in wrapperObjects)
        {
            foreach (Transform childTransform in parentGO.transform)
            {
                childTransform.gameObject.SetActive(false);
            }
        }
    }
    #endregion
}
