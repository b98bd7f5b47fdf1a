using UnityEngine;

/// <summary>
/// Children 0 and 1 are the caps; middle bands start at index 2.
/// </summary>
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
		// Only measures the band; its height becomes the bar height.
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
		float num = _size - _minWidth;
		int num2 = 0;
		if (num > 0f)
		{
			// Example: size 100, caps 20 and 20, band 16: 60/16 = 3.75 rounds to 4 bands.
			num2 = (int)Mathf.Round(num / _middleWidth);
			if (num2 <= 0)
			{
				num2 = 1;
			}
		}
		int num3 = GetChildCount() - 2;
		if (num3 < num2)
		{
			for (int i = num3; i < num2; i++)
			{
				FSprite fSprite = new FSprite(_middleElement);
				fSprite.color = color;
				AddChild(fSprite);
			}
		}
		else if (num3 > num2)
		{
			for (int j = num2; j < num3; j++)
			{
				RemoveChild(GetChildAt(2));
			}
		}
		// Not used when no band is needed.
		float num4 = num / (float)num2;
		float num5 = num4 / _middleWidth;
		float num6 = (0f - _size) * 0.5f + _left.textureRect.width + num4 * 0.5f;
		// Bands are stretched to fill the gap exactly, plus 2% so neighbors overlap.
		for (int k = 2; k < num2 + 2; k++)
		{
			FSprite fSprite2 = GetChildAt(k) as FSprite;
			fSprite2.scaleX = num5 * 1.02f;
			fSprite2.x = num6;
			num6 += num4;
		}
	}
}
