using DG.Tweening;
using UnityEngine;

/// <summary> Set of utils and extension methods related to Materials (the flash of the sprite shaders) </summary>
public static class ExtensionsToMaterial
{
    /// <summary>
    /// Every flash method writes this shader property, so the name must match the float in the
    /// sprite shaders.
    /// </summary>
    public const string FlashIntensity = "_FlashIntensity";

    #region Public static methods (Simple)

    /// <summary> Flashes the material: its flash intensity jumps to the given value then goes back to the end value. </summary>
    ///
    /// <param name="material">		  	The material. </param>
    /// <param name="intensity">	  	The flash intensity at the start. </param>
    /// <param name="duration">		  	The duration of the flash. </param>
    /// <param name="endValue">		  	(optional) The intensity at the end. </param>
    /// <param name="timeIndependent">	(optional) Ignore the time scale. </param>
    public static Tweener DOQuickFlash(this Material material, float intensity, float duration, float endValue = 0, bool timeIndependent = false)
    {
        // Kills earlier tweens on this material first, so a new flash restarts from the given
        // intensity instead of competing with a running one.
        DOTween.Kill(material);
        material.SetFloat(FlashIntensity, intensity);
        return material.DOFloat(endValue, FlashIntensity, duration).SetUpdate(timeIndependent);
    }

    /// <summary> Tweens the flash intensity of the material. </summary>
    public static Tweener DOFlashIntensity(this Material material, float endValue, float duration)
    {
        // Running tweens are not killed here, unlike DOQuickFlash.
        return material.DOFloat(endValue, FlashIntensity, duration);
    }

    /// <summary> Stops any flash of the material and resets its flash intensity. </summary>
    public static void KillAndResetFlashIntensity(this Material material)
    {
        // Killing a tween leaves the value where it stopped, so it is reset to 0 afterwards.
        DOTween.Kill(material);
        material.SetFloat(FlashIntensity, 0);
    }

    #endregion
}
