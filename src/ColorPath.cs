/*
 * Maps a progress value, wrapped into [0,1), to a color blended between neighboring entries, with
 * the last entry blending back into the first.
 */
using System;
using UnityEngine;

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
		// With 4 colors, progress 0.6 gives 2.4: index 2, next 3, ratio 0.4. Progress 0.9 gives
		// index 3, and next wraps to 0.
		int index = (int)(_progress * (float)_colors.Length);
		int nextIndex = index + 1;
		if (nextIndex == _colors.Length)
		{
			nextIndex = 0;
		}
		float ratio = _progress * (float)_colors.Length - (float)index;
		_color = ColorUtils.InterpolateRGBAColor(_colors[index], _colors[nextIndex], ratio);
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
			float f = value - (float)Math.Floor(value);
			if (_progress != f)
			{
				_progress = f;
			}
		}
	}
}
