/*
 * Slides a set of clouds in from the screen sides to random non-overlapping spots and back out,
 * and tints them all by day progress through a four-color ColorPath. Resize must set _w and _h
 * before In, because placement uses them. CancelAnims reports whether slide tweens were running,
 * and In uses that to keep the current targets instead of laying out again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Clouds : FContainer
{
	protected List<GoTween> _cloudAnims;

	protected List<Vector2> _cloudPositions;

	protected List<Cloud> _clouds;

	protected ColorPath _colorPath;

	protected int _count;

	protected float _dayProgress;

	protected float _h;

	protected bool _in;

	protected float _w;

	public Clouds(int count)
	{
		Color[] colors = new Color[4]
		{
			new Color(1f, 196f / 255f, 170f / 255f),
			new Color(1f, 1f, 1f),
			new Color(200f / 255f, 170f / 255f, 150f / 255f),
			new Color(0.3137255f, 0.3137255f, 0.3137255f)
		};
		_colorPath = new ColorPath(colors);
		_count = count;
		_clouds = new List<Cloud>();
		for (int i = 0; i < _count; i++)
		{
			// Cloud sprite names cycle through 1 to 4.
			Cloud cloud = new Cloud("nuages/nuage" + (1 + i % 4));
			_clouds.Add(cloud);
			AddChild(cloud);
		}
	}

	protected bool CancelAnims()
	{
		if (_cloudAnims == null)
		{
			return false;
		}
		foreach (GoTween cloudAnim in _cloudAnims)
		{
			cloudAnim.destroy();
		}
		_cloudAnims.Clear();
		_cloudAnims = null;
		return true;
	}

	public override void HandleAddedToStage()
	{
		base.HandleAddedToStage();
	}

	public void HandleCloudOut(AbstractGoTween tween)
	{
		CancelAnims();
		Show(false);
	}

	public override void HandleRemovedFromStage()
	{
		CancelAnims();
		base.HandleRemovedFromStage();
	}

	protected void HandleUpdate()
	{
	}

	public void In()
	{
		In(true);
	}

	protected void In(bool go)
	{
		_in = go;
		Show(true);
		bool wasAnimating = CancelAnims();
		_cloudAnims = new List<GoTween>();
		// Reuses the saved targets when tweens were interrupted; a new layout happens only when
		// idle.
		if (!wasAnimating)
		{
			if (_cloudPositions != null)
			{
				_cloudPositions.Clear();
			}
			else
			{
				_cloudPositions = new List<Vector2>();
			}
			// Each cloud gets up to 10 tries to avoid overlapping earlier clouds, using unscaled
			// texture rects; after 10 failures the overlap is kept and the counter resets.
			int triesLeft = 10;
			for (int i = 0; i < _count; i++)
			{
				Cloud cloud = _clouds[i];
				cloud.x = RXRandom.Range((0f - _w) * 0.5f, _w * 0.5f);
				cloud.y = RXRandom.Range(0f, _h * 0.5f);
				bool overlaps = false;
				Rect rect = cloud.textureRect;
				rect.x += cloud.x;
				rect.y += cloud.y;
				for (int j = 0; j < i; j++)
				{
					Cloud cloud2 = _clouds[j];
					Rect rect2 = cloud2.textureRect;
					rect2.x += cloud2.x;
					rect2.y += cloud2.y;
					if (RXRectExtensions.CheckIntersect(rect, rect2))
					{
						overlaps = true;
						break;
					}
				}
				if (overlaps)
				{
					triesLeft--;
					if (triesLeft > 0)
					{
						i--;
					}
					else
					{
						triesLeft = 10;
					}
				}
				else
				{
					triesLeft = 10;
				}
			}
			// Saves each target, then parks the cloud just off the nearer side. Example: _w 800
			// and width 200 park a left cloud at -500.
			for (int k = 0; k < _count; k++)
			{
				Cloud cloud3 = _clouds[k];
				_cloudPositions.Add(new Vector2(cloud3.x, cloud3.y));
				if (cloud3.x < 0f)
				{
					cloud3.x = (0f - _w - cloud3.textureRect.width) * 0.5f;
				}
				else
				{
					cloud3.x = (_w + cloud3.textureRect.width) * 0.5f;
				}
			}
		}
		// With go false the clouds stay parked offscreen but visible.
		if (go)
		{
			for (int l = 0; l < _count; l++)
			{
				Cloud target = _clouds[l];
				Vector2 goalPos = _cloudPositions[l];
				GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("x", goalPos.x, false);
				goTweenConfig.setEaseType(GoEaseType.ExpoOut);
				if (!wasAnimating)
				{
					// The one-second delay applies only to a fresh entrance, not a restart.
					goTweenConfig.setDelay(1f);
				}
				_cloudAnims.Add(Go.to(target, 1.2f, goTweenConfig));
				target.Anim(true);
			}
		}
	}

	protected void Layout()
	{
	}

	public void Out()
	{
		_in = false;
		CancelAnims();
		_cloudAnims = new List<GoTween>();
		for (int i = 0; i < _count; i++)
		{
			Cloud cloud = _clouds[i];
			GoTweenConfig goTweenConfig;
			if (cloud.x < 0f)
			{
				goTweenConfig = new GoTweenConfig().floatProp("x", (0f - _w - cloud.textureRect.width) * 0.5f, false);
			}
			else
			{
				goTweenConfig = new GoTweenConfig().floatProp("x", (_w + cloud.textureRect.width) * 0.5f, false);
			}
			// Only the first cloud's tween calls HandleCloudOut. All tweens share the same
			// duration, so it fires as the last cloud leaves, and it then hides every cloud.
			if (i == 0)
			{
				goTweenConfig = goTweenConfig.onComplete(HandleCloudOut);
			}
			goTweenConfig.setEaseType(GoEaseType.ExpoIn);
			_cloudAnims.Add(Go.to(cloud, 1.2f, goTweenConfig));
			cloud.Anim(true);
		}
	}

	public void Resize(float w, float h)
	{
		_w = w;
		_h = h;
		CancelAnims();
		In(_in);
	}

	protected void scroll(float addX)
	{
	}

	protected void SetColor(Color color)
	{
		foreach (Cloud cloud in _clouds)
		{
			cloud.color = color;
		}
	}

	public void Show(bool b)
	{
		foreach (Cloud cloud in _clouds)
		{
			cloud.isVisible = b;
		}
		if (b)
		{
			UpdateColors();
		}
	}

	public void Update()
	{
	}

	protected void UpdateColors()
	{
		SetColor(_colorPath.SetProgress(_dayProgress));
	}

	public virtual float dayProgress
	{
		get
		{
			return _dayProgress;
		}
		set
		{
			// Wraps into [0,1): 1.25 becomes 0.25 and -0.25 becomes 0.75.
			float f = value - (float)Math.Floor(value);
			if (_dayProgress != f)
			{
				_dayProgress = f;
				UpdateColors();
			}
		}
	}
}
