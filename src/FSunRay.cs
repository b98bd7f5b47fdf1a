/*
 * Draws one ray as a unit triangle, scaled and offset along the container's x axis, and animates
 * changes to its radius, width, length and color. Each setter stores the new values and then calls
 * Update. Update applies them instantly when duration is zero or less; otherwise it tweens only
 * the properties that differ.
 */
using UnityEngine;

public class FSunRay : FContainer
{
	protected float _baseRadius;
	protected float _baseWidth;
	protected Color _color;
	protected float _length;
	protected WTPolygonSprite _polygon;
	
	public FSunRay(float baseRadius, float baseWidth, float length, Color color)
	{
		_baseRadius = baseRadius;
		_baseWidth = baseWidth;
		_length = length;
		_color = color;
		
		Initialize();
		
		// A negative duration forces the immediate branch, so the polygon starts in its final
		// state.
		Update(-1f);
	}
	
	protected void Initialize()
	{
		// The base spans y -0.5 to 0.5 at x 0 with the tip at x 1, so scaleY is the base width and
		// scaleX the length. For example, width 10 and length 100 give a 10-unit base and a tip
		// 100 units out.
		Vector2[] coords = new Vector2[3] { new Vector2(0f, -0.5f), new Vector2(0f, 0.5f), new Vector2(1f, 0f) };
		_polygon = new WTPolygonSprite(new WTPolygonData(coords));
		AddChild(_polygon);
	}
	
	public void SetBaseRadiusWidthAndLength(float baseRadius, float baseWidth, float length, float duration)
	{
		_baseRadius = baseRadius;
		_baseWidth = baseWidth;
		_length = length;
		
		Update(duration);
	}
	
	public void SetColor(Color color, float duration)
	{
		_color = color;
		Update(duration);
	}
	
	public void SetLength(float length, float duration)
	{
		_length = length;
		Update(duration);
	}
	
	protected void Update(float duration)
	{
		if (duration <= 0f)
		{
			// x offsets the base from the container origin by baseRadius, leaving a gap at the
			// center.
			_polygon.x = _baseRadius;
			_polygon.scaleY = baseWidth;
			_polygon.scaleX = _length;
			_polygon.color = _color;
		}
		else
		{
			GoTweenConfig config = new GoTweenConfig();
			if (_polygon.x != _baseRadius)
			{
				config.floatProp("x", _baseRadius);
			}
			if (_polygon.scaleX != _length)
			{
				config.floatProp("scaleX", _length);
			}
			if (_polygon.scaleY != baseWidth)
			{
				config.floatProp("scaleY", baseWidth);
			}
			if (!_polygon.color.Equals(_color))
			{
				config.colorProp("color", _color);
			}
			config.easeType = GoEaseType.ExpoOut;
			
			Go.to(_polygon, duration, config);
		}
	}
	
	public float baseRadius
	{
		get { return _baseRadius; }
	}
	
	public float baseWidth
	{
		get { return _baseWidth; }
	}
	
	public Color color
	{
		get { return _color; }
	}
	
	public float lenght
	{
		get { return _length; }
	}
}
