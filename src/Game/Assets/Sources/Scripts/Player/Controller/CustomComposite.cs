using System;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Layouts;
using UnityEngine.InputSystem.Utilities;
using Object = UnityEngine.Object;

// modified version of 2D vector and one axis
[DisplayStringFormat("{multiplier}*{stick}")]
public class CustomComposite : InputBindingComposite<Vector2>
{
    // This is where custom compositive is registered with the input system. Without this,
    // the composite will not be usable.
    [RuntimeInitializeOnLoadMethod(RuntimeInitializeLoadType.BeforeSceneLoad)]
    private static void Initialize()
    {
        InputSystem.RegisterBindingComposite<CustomComposite>();
    }

    [InputControl(layout = "Axis")]
    public int multiplier;

    [InputControl(layout = "Vector2")]
    public int stick;

    public float scaleFactor = 1;

    // This is the main piece of logic of the composite and where it differentiates
    // from 1D and 2D composites (AxisComposite and Vector2Composite). When a composite
    // receives input, this method gets called.
    public override Vector2 ReadValue(ref InputBindingCompositeContext context)
    {
        var value = context.ReadValue<Vector2, Vector2MagnitudeComparer>(stick);
        var multiplierValue = context.ReadValue<float>(multiplier);
        return value * (multiplierValue * scaleFactor);
    }
}
