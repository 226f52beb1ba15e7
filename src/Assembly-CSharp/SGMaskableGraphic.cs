using UnityEngine.UI;

public static class SGMaskableGraphic
{
	public static void SetAlpha(MaskableGraphic graphic, float alpha)
	{
		var color = graphic.color;
		color.a = alpha;
		graphic.color = color;
	}
}
