using UnityEngine;
using UnityEngine.UI;

/// <summary> Set of utils and extension methods related to Colors and the alpha of what shows them </summary>
public static class ExtensionsToColor
{
    #region Public static methods (Simple)

    /// <summary> The same color with another alpha. </summary>
    public static Color SetAlpha(this Color color, float alpha)
    {
        return SGColors.SetAlpha(color, alpha);
    }

    /// <summary> Images, texts and the other UI graphics. </summary>
    public static void SetAlpha(this MaskableGraphic graphic, float alpha)
    {
        SGMaskableGraphic.SetAlpha(graphic, alpha);
    }

    /// <summary>
    /// Keeps the sprite's RGB and replaces only its alpha; the whole color is read, changed, then
    /// assigned back.
    /// </summary>
    public static void SetAlpha(this SpriteRenderer sprite, float alpha)
    {
        sprite.color = sprite.color.SetAlpha(alpha);
    }

    #endregion
}
