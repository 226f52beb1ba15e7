using UnityEngine;

/// <summary> Set of utils and extension methods related to Camera </summary>
public static class ExtensionsToCamera
{

    /// <summary>
    /// 16 * 1f forces float division; 16/9 alone would be integer 1.
    /// </summary>
    public const float Ratio16_9 = 16 * 1f/9;
    #region Public static methods (Complex )

    /// <summary> Forces the camera ratio to a given value. Useful for games that require a precise ratio. </summary>
    ///
    /// <param name="cam">		  	The cam effected. </param>
    /// <param name="targetaspect">	The target aspect ratio. Should be computed carefully. </param>
    public static void ForceTo(this Camera cam, float targetaspect)
    {
        float windowaspect = (float)Screen.width/ (float) Screen.height;
        // Below 1 the window is narrower than the target, so bars go top and bottom. A 4:3 window
        // with target 16:9 gives height 0.75 at y 0.125.
        float pScaleheight = windowaspect/ targetaspect;
        
        if (pScaleheight < 1.0f)
        {
            Rect rect = cam.rect;
            rect.width = 1.0f;
            rect.height = pScaleheight;
            rect.x = 0;
            rect.y = (1.0f - pScaleheight)/2.0f;
            cam.rect = rect;
        }
        else
        {
            // A wider window gets side bars: a 21:9 window (2.333) with target 16:9 gives width
            // 0.762 at x 0.119.
            float pScalewidth = 1.0f / pScaleheight;
            Rect rect = cam.rect;
            rect.width = pScalewidth;
            rect.height = 1.0f;
            rect.x = (1.0f - pScalewidth) / 2.0f;
            rect.y = 0;
            cam.rect = rect;
        }
    }
    #endregion

}
