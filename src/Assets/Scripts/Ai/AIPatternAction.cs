/*
 * Pairs one MonoBehaviour component with a data object for each action kind. Only the data field
 * whose name matches the component's type is used when the action runs.
 */
using System;
using UnityEngine;

[Serializable]
public class AIPatternAction {
    [SerializeField]
    public MonoBehaviour component;

    public AIRotableData AIRotableData;
    public AIBusherData AIBusherData;
    public AIJumperData AIJumperData;
    public AIGridData AIGridData;
    public AIWeaponData AIWeaponData;
    public AIFollowData AIFollowData;
    public AIChargeData AIChargeData;
    public AISneakData AISneakData;
    public AIScriptableData AIScriptableData;

    private string TitleLong {
        get { return AIOdinHelper.TitleLong(this, component); }
    }

    private Color CompColor {
        get { return AIOdinHelper.MissingComp(component); }
    }

    public void ExecuteAction(float properStartTime) {
        // Reflection lookup. A component whose type string is X reads this object's field named
        // XData, so the field names must match the component type names exactly. The data is
        // assigned to the component's Data property before StartAction is called, so StartAction
        // sees the new settings.
        var data = MethodHelper.GetFieldValue(this, component.GetType().Str() + "Data");
        MethodHelper.SetPropValue(component, "Data", data);
        MethodHelper.CallMethodNamed(component, "StartAction", new object[] { properStartTime });
    }

}
