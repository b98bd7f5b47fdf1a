/*
 * Blends two colors by a progress factor, either channel by channel in RGB or RGBA, or through
 * RXColor's HSL conversion. Progress is never clamped, so values outside 0 to 1 extrapolate past
 * either color.
 */
using UnityEngine;

public static class ColorUtils
{
	/// <summary>
	/// Hue is blended as a plain number, with no wrap-around step, and the result's alpha is fixed
	/// at 1.
	/// </summary>
	public static Color InterpolateHSLColor(Color fromColor, Color toColor, float progress)
	{
		RXColorHSL fromHSLColor = RXColor.HSLFromColor(fromColor);
		RXColorHSL toHSLColor = RXColor.HSLFromColor(toColor);

		return RXColor.ColorFromHSL(fromHSLColor.h + (toHSLColor.h - fromHSLColor.h) * progress,
								fromHSLColor.s + (toHSLColor.s - fromHSLColor.s) * progress,
								fromHSLColor.l + (toHSLColor.l - fromHSLColor.l) * progress, 1.0f);
	}

	public static Color InterpolateRGBAColor(Color fromColor, Color toColor, float progress)
	{
		return new Color(fromColor.r + (toColor.r - fromColor.r) * progress,
						fromColor.g + (toColor.g - fromColor.g) * progress,
						fromColor.b + (toColor.b - fromColor.b) * progress,
						fromColor.a + (toColor.a - fromColor.a) * progress);
	}

	/// <summary>
	/// The three-argument Unity Color constructor sets alpha to 1, so the alpha of both inputs is
	/// ignored.
	/// </summary>
	public static Color InterpolateRGBColor(Color fromColor, Color toColor, float progress)
	{
		return new Color(fromColor.r + (toColor.r - fromColor.r) * progress,
						fromColor.g + (toColor.g - fromColor.g) * progress,
						fromColor.b + (toColor.b - fromColor.b) * progress);
	}
}
