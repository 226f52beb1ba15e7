/*
 * Runs screen shake, tilt and zoom tweens on the camera manager's tweenable transform and on its
 * camera, giving each effect its own DOTween id. Starting an effect kills the running tween with
 * the same id and resets the offset it drives, so a repeated call restarts the effect rather than
 * stacking it. Shake and tilt strengths are scaled by the user's screen shake setting.
 */
using DG.Tweening;
using UnityEngine;

public static class CameraFx
{
    const string CameraFxAngle = "CameraFxAngle";
    const string CameraFxTilt = "CameraFxTilt";
    const string CameraFxPos = "CameraFxPos";
    const string CameraFxZoom = "CameraFxZoom";

    public static void ResetAngle()
    {
        DOTween.Kill(CameraFxAngle);
        CameraManager.Tweenable.SetLocalEulerZ(0f);
    }
    public static Tweener ShakeAngle(float duration, float strength, bool timeIndependent = true, bool killOtherTween = true)
    {
        DOTween.Kill(CameraFxAngle);
        // The rotation restarts from zero and then tweens to a random angle taken from the scaled
        // strength, following the screen shake curve.
        CameraManager.Tweenable.SetLocalEulerZ(0f);
        return CameraManager.Tweenable
            .DORotate(new Vector3(0f, 0f, Maths.RandSplit(strength * UserSettingsData.ScreenShake)), duration, DG.Tweening.RotateMode.Fast)
            .SetEase(FxData.Curve.ScreenShakePos)
            .SetUpdate(timeIndependent)
            .SetId(CameraFxAngle);
    }
    public static Tweener ShakePos(float duration, float strength, int vibrato = 10, bool timeIndependent = true, bool dontPlayIfRunning = false)
    {
        // With dontPlayIfRunning set, any tween on the tweenable blocks the call, not only a
        // position shake, and the method returns null.
        if (dontPlayIfRunning && DOTween.IsTweening(CameraManager.Tweenable))
            return null;
        DOTween.Kill(CameraFxPos);
        CameraManager.Tweenable.localPosition = Vector3.zero;
        return CameraManager.Tweenable
            .DOShakePosition(duration, strength * UserSettingsData.ScreenShake, vibrato)
            .SetUpdate(timeIndependent)
            .SetId(CameraFxPos);
    }
    public static Sequence ShakePosIn(float duration, float strength, int vibrato = 10, int nbStep = 8, bool timeIndependent = true)
    {
        DOTween.Kill(CameraFxPos);
        CameraManager.Tweenable.localPosition = Vector3.zero;
        return CameraManager.Tweenable
            .DOShakePositionIn(duration, strength * UserSettingsData.ScreenShake, vibrato, nbStep, timeIndependent)
            .SetId(CameraFxPos);
    }
    public static Tweener Tilt(Vector2 direction, CameraAnimDataStru data)
    {
        DOTween.Kill(CameraFxTilt);
        // The tilt moves from the origin to direction × Power × setting over Duration.
        CameraManager.Tweenable.localPosition = Vector3.zero;
        return CameraManager.Tweenable.
            DOLocalMove(direction * data.Power * UserSettingsData.ScreenShake, data.Duration)
            .SetEase(data.Curve)
            .SetUpdate(data.IsUnscaled)
            .SetId(CameraFxTilt);
    }
    public static Tweener Zoom(CameraAnimDataStru data)
    {
        // While the camera has a sticky point no zoom runs and callers get null.
        if (CameraManager.Instance.StickyPoint != null)
            return null;
        DOTween.Kill(CameraFxZoom);
        return CameraManager.Camera
            .DOOrthoSize(data.Power, data.Duration)
            .SetRelative()
            .SetEase(data.Curve)
            .SetUpdate(data.IsUnscaled)
            .SetId(CameraFxZoom);
    }
}
