/*
 * Writes a UI graphic's color back through SGColors.SetAlpha with the given alpha.
 */
using UnityEngine.UI;

public static class SGMaskableGraphic
{
	public static void SetAlpha(MaskableGraphic graphic, float alpha)
	{
		graphic.color = SGColors.SetAlpha(graphic.color, alpha);
	}
}
