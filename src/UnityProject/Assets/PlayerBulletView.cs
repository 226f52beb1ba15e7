/*
 * Resizes a player bullet's sprite, fill and outline by the player's bullet-number progress, using
 * the scales captured at Awake as the base.
 */
using UnityEngine;

public class PlayerBulletView : MonoBehaviour
{
    // Cosmetique
    [SerializeField] SpriteRenderer sprite;
    [SerializeField] SpriteRenderer color; // inside
    [SerializeField] SpriteRenderer outline; // outline
    /// <summary>
    /// Width and height pairs for the outline, passed to GetValueByRatio with the same ratio as the
    /// scale.
    /// </summary>
    Couple outlineWidth = new Couple(1.6f, 1.2f);
    Couple outlineHeight = new Couple(2.5f, 2.1f);

    Vector2 spriteScaleOrigin;
    Vector2 colorScaleOrigin;
    Vector2 outlineScaleOrigin;

    void Awake()
    {
        if (color != null)
            colorScaleOrigin = color.transform.localScale;
        if (sprite != null)
            spriteScaleOrigin = sprite.transform.localScale;
        if (outline != null)
            outlineScaleOrigin = outline.transform.localScale;
    }
    public void SetScale()
    {
        // The cast makes this a real division, so 3 bullets out of a level maximum of 6 give 0.5.
        float ratio = (float)PlayerStats.BulletNumber / PlayerData.BulletNumber.LevelMax;
        float scale = PlayerData.BulletSize.GetValueByRatio(ratio);
        if (color != null)
            color.transform.localScale = colorScaleOrigin * scale;
        if (sprite != null)
            sprite.transform.localScale = spriteScaleOrigin * scale;
        if (outline != null)
        {
            outline.transform.localScale = outlineScaleOrigin * scale;
            outline.size = new Vector2(outlineWidth.GetValueByRatio(ratio),
                outlineHeight.GetValueByRatio(ratio));
        }
    }
}
