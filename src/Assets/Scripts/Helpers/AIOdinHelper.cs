/*
 * Builds the text and colors used to label AI pattern actions. TitleShort makes a short label for
 * one action by switching on the runtime type name of the action's component. TitleAction joins
 * those labels with commas. TitleInit wraps them as an initialization step with an optional time
 * offset. TitleLong adds per-type detail, such as durations, cell counts or weapon groups, to the
 * short label. MissingComp picks a warning color when a reference is absent.
 */
using System.Collections.Generic;
using UnityEngine;

public static class AIOdinHelper
{
    public static Color MissingComp(MonoBehaviour mono)
    {
        // Unity overloads == for objects, so a destroyed component also counts as null here and
        // shows red.
        return mono == null ? Color.red : SGColors.Alpha50;
    }

    public static string TitleAction(List<AIPatternAction> actions)
    {
        var text = "";
        foreach (var p in actions)
        {
            // The separator depends on the position IndexOf finds, so [a, b, c] gives "A, B, C"
            // with no trailing comma.
            text += TitleShort(p) + (actions.IndexOf(p) < actions.Count - 1 ? ", " : "");
        }

        return text;
    }


    public static string TitleInit(List<AIPatternAction> actions, FloatGrid4 initialOffset)
    {
        // A null or empty list reads "(no action)". A positive offset appends its value, e.g. an
        // offset of 2 gives "INITIALIZATION Charge >> 2s".
        return "INITIALIZATION " + (actions == null || actions.Count == 0 ? "(no action)" : TitleAction(actions)) + (initialOffset.value > 0 ? $" >> {initialOffset.value}s" : "");
    }

    public static string TitleLong(AIPatternAction p, MonoBehaviour component)
    {
        if (p.component == null) return "(assign component)";
        var type = p.component.GetType().Str();
        var text = TitleShort(p);

        // The result is used only in the weapon case, where it puts the passed component's name
        // into the label.
        var boss = p.component.gameObject.GetComponentInParent<Boss>() != null;

        switch (type)
        {
            case nameof(AIRotable):
                // Only direction-mode rotations get a duration; other rotate modes add nothing to
                // the short label.
                text += p.AIRotableData.RotateMode == RotateMode.Direction ? AddDuration(p.AIRotableData) : "";
                break;
            case nameof(AIGrid):
                // Distance 3 and StepDuration 0.5 give " 3 cells in 0.5s", plus " forever" when
                // Infinite is set.
                text += " " + p.AIGridData.Distance + " cells in " + p.AIGridData.StepDuration + "s" + (p.AIGridData.Infinite ? " forever" : "");
                break;
            case nameof(AIWeapon):
                text += (boss ? " " + component.name : "") + " ";
                if (p.AIWeaponData.WeaponGroups != null)
                    foreach (var w in p.AIWeaponData.WeaponGroups)
                        text += w.Str();
                text += AddDuration(p.AIWeaponData);
                break;
            case nameof(AIFollow):
                text += AddDuration(p.AIFollowData);
                break;
            case nameof(AICharge):
                text += " and pause for " + p.AIChargeData.PauseDuration;
                break;
            case nameof(AISneak):
                // Sneak returns the action name alone, without the short label in front of it.
                return p.AISneakData.Action.Str();
            case nameof(AIScriptable):
                break;
            default:
                text += type.Str();
                break;
        }

        return text;
    }

    private static string AddDuration(IInfinite data)
    {
        // A StepDuration of 2 gives " over 2 sec". Infinite data ignores the duration and reads "
        // forever".
        return data.Infinite ? " forever" : " over " + data.StepDuration + " sec";
    }

    private static string TitleShort(AIPatternAction p)
    {
        // A null action or component gets a placeholder, so partly filled lists can still be
        // labeled.
        if (p == null || p.component == null) return "« empty »";
        var type = p.component.GetType().Str();

        switch (type)
        {
            case nameof(AIRotable):
                return p.AIRotableData.RotateMode == RotateMode.Direction ? $"Rotate {p.AIRotableData.Angle}°" : $"Rotate {p.AIRotableData.RotateMode.Str()}";
            case nameof(AIGrid):
                return $"Grid {p.AIGridData.MoveMode.Str().CamelSpace()}";
            case nameof(AIWeapon):
                return $"{p.AIWeaponData.BulletSize}x{p.AIWeaponData.Quantity}";
            case nameof(AIFollow):
                return $"Follow {p.AIFollowData.FollowMode.Str().CamelSpace()}";
            case nameof(AICharge):
                return "Charge";
            case nameof(AISneak):
                return p.AISneakData.Action.Str();
            case nameof(AIScriptable):
                var text = "";
                if (p.AIScriptableData.LocalMove != null && p.AIScriptableData.LocalMove.Length > 0)
                {
                    text += "LocalMove ";
                    foreach (var d in p.AIScriptableData.LocalMove) text += $"{d.localPos.x}:{d.localPos.y} ";
                    // Only the first LocalMove entry's duration is shown, even when there are
                    // several positions.
                    text += $" in {p.AIScriptableData.LocalMove[0].duration} sec";
                }

                // Each later part gets a ", " prefix only when earlier parts already added text.
                if (p.AIScriptableData.AnimatorAnimId != "") text += (text != "" ? ", " : "") + $"Animator {p.AIScriptableData.AnimatorAnimId}";
                if (p.AIScriptableData.Animation != null) text += (text != "" ? ", " : "") + $"DOAnimation {p.AIScriptableData.Animation.gameObject.name}";
                if (p.AIScriptableData.Particle != "") text += (text != "" ? ", " : "") + $"Particle {p.AIScriptableData.Particle}";
                if (p.AIScriptableData.Sound != "") text += (text != "" ? ", " : "") + $"Sfx {p.AIScriptableData.Sound}";
                return text;
            default:
                return type.Str();
        }
    }
}
