/*
 * Lays out a horizontally stretchable sprite from a fixed left cap, a fixed right cap, and as many
 * middle bands as fill the space between them. The caps are children 0 and 1, so the bands always
 * start at child index 2. SetSize clamps the requested width to the caps' combined width. Update
 * then adds or removes bands and rescales them to fill the gap exactly.
 */
using UnityEngine;

public class FHorizontlaThreeBandsSprite : FSizedContainer
{
	protected FAtlasElement _middleElement;

	protected float _middleWidth;

	protected float _minWidth;

	protected FSprite _left;

	protected FSprite _right;

	protected float _size;

	public Color color
	{
		get
		{
			return _left.color;
		}
		set
		{
			int childCount = GetChildCount();
			for (int i = 0; i < childCount; i++)
			{
				FSprite fSprite = GetChildAt(i) as FSprite;
				fSprite.color = value;
			}
		}
	}

	public float size => _size;

	public FHorizontlaThreeBandsSprite(string leftElementName, string middleElementName, string rightElementName, float size)
	{
		_left = new FSprite(leftElementName);
		_middleElement = Futile.atlasManager.GetElementWithName(middleElementName);
		_right = new FSprite(rightElementName);
		AddChild(_left);
		AddChild(_right);
		// This temporary sprite is used only to measure the middle element; it is never added as a
		// child.
		FSprite fSprite = new FSprite(_middleElement);
		_middleWidth = fSprite.textureRect.width;
		_height = fSprite.textureRect.height;
		_minWidth = _left.textureRect.width + _right.textureRect.width;
		SetSize(size);
	}

	public void SetSize(float s)
	{
		_size = s;
		if (_size < _minWidth)
		{
			_size = _minWidth;
		}
		_width = _size;
		Update();
	}

	protected void Update()
	{
		_left.x = (0f - _size) * 0.5f + _left.textureRect.width * 0.5f;
		_right.x = _size * 0.5f - _right.textureRect.width * 0.5f;
		float extraWidth = _size - _minWidth;
		int bandCount = 0;
		if (extraWidth > 0f)
		{
			// Example: caps 10 wide each, middle 20 and size 100 give extra 80 and 4 bands of
			// width 20 at scale 1. An extra of 5 rounds to 0 bands and is forced up to 1 band
			// scaled to 0.25.
			bandCount = (int)Mathf.Round(extraWidth / _middleWidth);
			if (bandCount <= 0)
			{
				bandCount = 1;
			}
		}
		int currentBandCount = GetChildCount() - 2;
		if (currentBandCount < bandCount)
		{
			for (int i = currentBandCount; i < bandCount; i++)
			{
				FSprite band = new FSprite(_middleElement);
				band.color = color;
				AddChild(band);
			}
		}
		else if (currentBandCount > bandCount)
		{
			for (int j = bandCount; j < currentBandCount; j++)
			{
				// Index 2 is always the first band, so removing it repeatedly shrinks the band
				// list without touching the caps.
				RemoveChild(GetChildAt(2));
			}
		}
		float bandWidth = extraWidth / (float)bandCount;
		float bandScale = bandWidth / _middleWidth;
		float bandX = (0f - _size) * 0.5f + _left.textureRect.width + bandWidth * 0.5f;
		for (int k = 2; k < bandCount + 2; k++)
		{
			FSprite band = GetChildAt(k) as FSprite;
			// The 2% stretch makes adjacent bands overlap slightly.
			band.scaleX = bandScale * 1.02f;
			band.x = bandX;
			bandX += bandWidth;
		}
	}
}
