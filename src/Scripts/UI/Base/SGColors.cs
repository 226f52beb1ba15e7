/*
 * A shared palette of read-only colors, plus two helpers: one gives a random opaque color, the
 * other a copy of a color with a new alpha.
 */
using UnityEngine;
using System;

public class SGColors
{
	/// <summary>
	/// White at different opacities, for fading elements without changing their hue.
	/// </summary>
	public static readonly Color Alpha70 = new Color(1, 1, 1, 0.7f);
	public static readonly Color Alpha50 = new Color(1, 1, 1, 0.5f);
	public static readonly Color Alpha40 = new Color(1, 1, 1, 0.4f);
	public static readonly Color Alpha30 = new Color(1, 1, 1, 0.3f);
	public static readonly Color Alpha10 = new Color(1, 1, 1, 0.1f);
	public static readonly Color Alpha0 = new Color(1, 1, 1, 0);

	/// <summary>
	/// Black at different opacities; SGBlur fades its tint out to BlackAlpha0.
	/// </summary>
	public static readonly Color BlackAlpha75 = new Color(0, 0, 0, 0.75f);
	public static readonly Color BlackAlpha50 = new Color(0, 0, 0, 0.5f);
	public static readonly Color BlackAlpha30 = new Color(0, 0, 0, 0.3f);
	public static readonly Color BlackAlpha0 = new Color(0, 0, 0, 0);

	/// <summary>
	/// The three-argument constructor sets alpha to 1, so these colors are as opaque as the
	/// four-argument ones.
	/// </summary>
	public static readonly Color Blue = new Color(0.1f, 0.1f, 0.75f);
	public static readonly Color BlueFlash = new Color(0, 0.24f, 0.94f, 1);
	public static readonly Color BlueLight = new Color(0.63f, 0.75f, 0.80f, 1);

	public static readonly Color Gold = new Color(0.84f, 0.76f, 0.14f, 1);
	public static readonly Color GoldPale = new Color(1f, 0.9f, 0.42f, 1);

	public static readonly Color GreyLight = new Color(0.8f, 0.8f, 0.8f, 1);
	public static readonly Color GreySoft = new Color(0.65f, 0.65f, 0.65f, 1);
	public static readonly Color Grey = new Color(0.5f, 0.5f, 0.5f, 1);
	public static readonly Color GreyDark = new Color(0.3f, 0.3f, 0.3f, 1);
	public static readonly Color GreyBlack = new Color(0.1f, 0.1f, 0.1f, 1);

	public static readonly Color Purple = new Color(0.75f, 0.45f, 0.78f);

	public static readonly Color RedDark = new Color(0.8f, 0.1f, 0.1f);
	public static readonly Color Roukmout = new Color(1, 0.27f, 0.05f);

	public static Color Random
	{
		// Each read builds a new color from three separate Maths.Rand values, with alpha left at
		// 1.
		get { return new Color(Maths.Rand, Maths.Rand, Maths.Rand); }
	}

	/// <summary>
	/// Color is a struct, so this returns a changed copy: SetAlpha(Gold, 0.5f) gives (0.84, 0.76,
	/// 0.14, 0.5), and Gold itself stays opaque.
	/// </summary>
	public static Color SetAlpha(Color color, float alpha)
	{
		return new Color(color.r, color.g, color.b, alpha);
	}
}
