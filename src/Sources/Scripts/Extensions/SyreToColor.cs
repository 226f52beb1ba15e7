using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary> Set of utils and extension methods related to Colors and the alpha of what shows them </summary>
public static class SyreToColor
{
    #region Public static methods (Simple)

    /// <summary> The same color with another alpha. </summary>
    public static Color SetAlpha(this Color color, float alpha)
    {
        color.a = alpha;
        return color;
    }

    public static void SetAlpha(this Image image, float alpha)
    {
        image.color = image.color.SetAlpha(alpha);
    }

    public static void SetAlpha(this SpriteRenderer sprite, float alpha)
    {
        sprite.color = sprite.color.SetAlpha(alpha);
    }

    public static void SetAlpha(this TMP_Text text, float alpha)
    {
        text.color = text.color.SetAlpha(alpha);
    }

    #endregion
}
