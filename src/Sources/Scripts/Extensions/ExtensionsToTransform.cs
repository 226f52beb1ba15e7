using DG.Tweening;
using UnityEngine;

/// <summary> Set of utils and extension methods related to Transforms and RectTransforms </summary>
public static class ExtensionsToTransform
{
    #region Public static methods (Simple)

    public static void SetX(this Transform t, float x)
    {
        // position returns a copy, so it is edited and then assigned back.
        Vector3 pos = t.position;
        pos.x = x;
        t.position = pos;
    }

    public static void SetY(this Transform t, float y)
    {
        Vector3 pos = t.position;
        pos.y = y;
        t.position = pos;
    }

    public static void AddX(this Transform t, float x)
    {
        // Works in world space, unlike the local setters below.
        t.SetX(t.position.x + x);
    }

    public static void SetLocalX(this Transform t, float x)
    {
        Vector3 pos = t.localPosition;
        pos.x = x;
        t.localPosition = pos;
    }

    public static void SetLocalY(this Transform t, float y)
    {
        Vector3 pos = t.localPosition;
        pos.y = y;
        t.localPosition = pos;
    }

    /// <summary> Sets the same local scale on every axis. </summary>
    public static void SetScale(this Transform t, float scale)
    {
        t.localScale = new Vector3(scale, scale, scale);
    }

    public static void SetScaleX(this Transform t, float x)
    {
        Vector3 scale = t.localScale;
        scale.x = x;
        t.localScale = scale;
    }

    public static void SetScaleY(this Transform t, float y)
    {
        Vector3 scale = t.localScale;
        scale.y = y;
        t.localScale = scale;
    }

    /// <summary>
    /// eulerAngles are recomputed from the rotation, so X and Y can read back as other angles that
    /// give the same rotation.
    /// </summary>
    public static void SetEulerZ(this Transform t, float z)
    {
        Vector3 euler = t.eulerAngles;
        euler.z = z;
        t.eulerAngles = euler;
    }

    public static void SetLocalEulerZ(this Transform t, float z)
    {
        Vector3 euler = t.localEulerAngles;
        euler.z = z;
        t.localEulerAngles = euler;
    }

    public static void AddLocalEulerZ(this Transform t, float z)
    {
        // localEulerAngles.z reads back in 0 to 360, so -10 plus 5 works on 350 and gives 355.
        t.SetLocalEulerZ(t.localEulerAngles.z + z);
    }

    /// <summary> Snaps the rotation of the transform to the closest of the 8 directions. </summary>
    public static void Angle8(this Transform t)
    {
        SnapHelper.Angle8(t);
    }

    public static void SetAnchoredPosY(this RectTransform t, float y)
    {
        Vector2 pos = t.anchoredPosition;
        pos.y = y;
        t.anchoredPosition = pos;
    }

    public static void SetSizeDeltaY(this RectTransform t, float y)
    {
        Vector2 size = t.sizeDelta;
        size.y = y;
        t.sizeDelta = size;
    }

    #endregion
    #region Public static methods (Tweens)

    /// <summary> Shakes the local position with a strength growing step by step up to the given strength. </summary>
    ///
    /// <param name="t">				The transform shaken. </param>
    /// <param name="duration">		 	The whole duration. </param>
    /// <param name="strength">		 	The strength of the last step (on X and Y). </param>
    /// <param name="vibrato">		 	(optional) How much it vibrates over the whole duration. </param>
    /// <param name="nbStep">		 	(optional) Number of steps of growing strength. </param>
    /// <param name="timeIndependent">	(optional) Ignore the time scale. </param>
    /// <param name="falloff">		 	(optional) Each step fades out its shake. </param>
    ///
    /// <returns> The sequence of shakes. </returns>
    public static Sequence DOShakePositionIn(this Transform t, float duration, float strength, int vibrato = 10, int nbStep = 8, bool timeIndependent = false, bool falloff = true)
    {
        // Z strength is 0, which keeps the shake in the XY plane.
        return t.DOShakePositionIn(duration, new Vector3(strength, strength, 0), vibrato, nbStep, timeIndependent, falloff);
    }

    public static Sequence DOShakePositionIn(this Transform t, float duration, Vector3 strength, int vibrato = 10, int nbStep = 8, bool timeIndependent = false, bool falloff = true)
    {
        // Clamped to at least 1 to avoid dividing by zero.
        nbStep = Mathf.Max(1, nbStep);
        float stepDuration = duration / nbStep;
        // Integer division: vibrato 10 over 8 steps gives 1 per step. The floor of 1 keeps a small
        // vibrato from giving 0.
        int stepVibrato = Mathf.Max(1, vibrato / nbStep);
        Sequence seq = DOTween.Sequence();
        for (int i = 1; i <= nbStep; i++)
        {
            // Step i shakes at i/nbStep of the full strength: with 8 steps, 1/8 first and full
            // strength last.
            seq.Append(t.DOShakePosition(stepDuration, strength * i / nbStep, stepVibrato, 90, false, falloff));
        }
        // Set on the sequence so that it governs the nested shakes.
        return seq.SetUpdate(timeIndependent);
    }

    #endregion
}
