/*
 * Asset holding an Input System action asset, loaded once on first access from a Resources entry
 * named ActionInputData, and listing the names of all its actions.
 */
using Sirenix.OdinInspector;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

[CreateAssetMenu(fileName = "ActionInputData", menuName = "ScriptableObjects/ActionInputData")]
public class ActionInputData : SerializedScriptableObject
{
    static ActionInputData instance;
    public static ActionInputData Instance
    {
        get
        {
            if (instance == null) instance = Resources.Load<ActionInputData>("ActionInputData");
            return instance;
        }
    }

    [SerializeField] InputActionAsset actionAsset;
    public InputActionAsset ActionAsset => actionAsset;

    public List<string> Actions
    {
        get
        {
            var list = new List<string>();
            // A new list is built on each read; actions sharing a name across maps appear once per
            // map.
            foreach (var action in actionAsset) list.Add(action.name);
            return list;
        }
    }
}
