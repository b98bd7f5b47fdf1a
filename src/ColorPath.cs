using System;
using UnityEngine;

/// <summary>
/// Loops through colours as progress runs 0 to 1; the last colour blends back into the first.
/// </summary>
public class ColorPath
{
	protected Color _color;

	protected Color[] _colors;

	protected float _progress;

	public ColorPath(Color[] colors)
	{
		_colors = colors;
		_color = colors[0];
	}

	public Color SetProgress(float progress)
	{
		this.progress = progress;
		// With 4 colours, progress 0.6 gives index 2 and ratio 0.4 toward index 3.
		int num = (int)(_progress * (float)_colors.Length);
		int num2 = num + 1;
		if (num2 == _colors.Length)
		{
			num2 = 0;
		}
		float ratio = _progress * (float)_colors.Length - (float)num;
		_color = ColorUtils.InterpolateRGBAColor(_colors[num], _colors[num2], ratio);
		return _color;
	}

	public virtual Color color
	{
		get
		{
			return _color;
		}
	}

	public virtual float progress
	{
		get
		{
			return _progress;
		}
		set
		{
			// Wraps progress into 0 up to 1 so the index stays inside the array.
			float f = value - (float)Math.Floor(value);
			if (_progress != f)
			{
				_progress = f;
			}
		}
	}
}
