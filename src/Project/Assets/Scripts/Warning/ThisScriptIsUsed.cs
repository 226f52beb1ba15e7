/*
 * On Awake, writes a console message that names the host object.
 */
using UnityEngine;


public class ThisScriptIsUsed : MonoBehaviour
{
    private void Awake()
    {
        Debug.Log(this.name + " this use prefab BaseButtonUI");
    }
}
