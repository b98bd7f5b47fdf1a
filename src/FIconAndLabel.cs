/*
 * Arranges an optional icon node and a label side by side, centred on the container's origin: the
 * icon on the left, then the margin, then the label. UpdateActualValues copies the icon size and
 * margin into the _actual fields, or zeroes them while the icon is hidden. Update then limits the
 * label scale and positions both children from those values, publishing the result in width and
 * height. Changing text, totalMaxWidth, icon visibility or icon size re-runs this layout.
 */
using UnityEngine;

public class FIconAndLabel : FContainer
{
	protected FNode _node;

	protected FLabel _label;

	protected float _nodeWidth;

	protected float _nodeHeight;

	protected float _margin;

	protected float _actualNodeWidth;

	protected float _actualNodeHeight;

	protected float _actualMargin;

	protected float _labelMaxScale;

	protected float _labelMinScale = 1f;

	/// <summary>
	/// A value of zero or below, as with this default, turns off label width limiting in Update.
	/// </summary>
	protected float _totalMaxWidth = -1f;

	protected bool _iconShown = true;

	public float height;

	public float width;

	public FLabel label => _label;

	public FNode node => _node;

	public float totalMaxWidth
	{
		get
		{
			return _totalMaxWidth;
		}
		set
		{
			if (_totalMaxWidth != value)
			{
				_totalMaxWidth = value;
				Update();
			}
		}
	}

	public Color color
	{
		get
		{
			return _label.color;
		}
		set
		{
			_label.color = value;
		}
	}

	public Rect textRect => new Rect((0f - width) * 0.5f, (0f - height) * 0.5f, width, height);

	public string text
	{
		get
		{
			return _label.text;
		}
		set
		{
			_label.text = value;
			Update();
		}
	}

	public FIconAndLabel(FSprite sprite, float margin, FLabel label, float labelMaxScale, float labelMinScale, float totalMaxWidth)
		: this(sprite, sprite.textureRect.width * sprite.scaleX, sprite.textureRect.height * sprite.scaleY, margin, label, labelMaxScale, labelMinScale, totalMaxWidth)
	{
	}

	public FIconAndLabel(FNode node, float nodeWidth, float nodeHeight, float margin, FLabel label, float labelMaxScale, float labelMinScale, float totalMaxWidth)
	{
		_node = node;
		_label = label;
		_nodeWidth = nodeWidth;
		_nodeHeight = nodeHeight;
		_margin = margin;
		_labelMaxScale = labelMaxScale;
		_labelMinScale = labelMinScale;
		_totalMaxWidth = totalMaxWidth;
		if (_node != null)
		{
			AddChild(_node);
		}
		AddChild(_label);
		UpdateActualValues();
		Update();
	}

	public void CreateTextQuads()
	{
		_label.CreateTextQuads();
	}

	public void ShowIcon(bool show)
	{
		if (show != _iconShown)
		{
			_iconShown = show;
			if (_node != null)
			{
				_node.isVisible = show;
			}
			UpdateAll();
		}
	}

	protected void Update()
	{
		if (_totalMaxWidth > 0f)
		{
			// The label gets whatever width remains after the icon and margin. _labelMinScale is
			// applied afterwards, so it wins over the width limit.
			LabelUtils.ScaleMaxWidth(_label, _labelMaxScale, _totalMaxWidth - _actualMargin - _actualNodeWidth);
			if (_label.scale < _labelMinScale)
			{
				_label.scale = _labelMinScale;
			}
		}
		width = _actualNodeWidth + _actualMargin + _label.textRect.width * _label.scaleX;
		height = Mathf.Max(_label.textRect.height * _label.scaleY, _actualNodeHeight);
		if (_node != null)
		{
			// Example: icon 20, margin 5 and a label 50 wide at scale 1 give width 75, icon x
			// -27.5 and label x 12.5.
			_node.x = (0f - width) * 0.5f + _actualNodeWidth * 0.5f;
		}
		_label.x = width * 0.5f - _label.textRect.width * _label.scaleX * 0.5f;
	}

	protected void UpdateActualValues()
	{
		if (_iconShown)
		{
			_actualMargin = _margin;
			_actualNodeWidth = _nodeWidth;
			_actualNodeHeight = _nodeHeight;
		}
		else
		{
			// With the icon hidden, the label alone sets width and height and ends up centred.
			_actualMargin = (_actualNodeHeight = (_actualNodeWidth = 0f));
		}
	}

	protected void UpdateAll()
	{
		UpdateActualValues();
		Update();
	}

	public void UpdateIconSize(float nodeWidth, float nodeHeight, float delay)
	{
		_nodeWidth = nodeWidth;
		_nodeHeight = nodeHeight;
		// The new size is stored at once, but the layout keeps the old size until the callback
		// runs UpdateAll.
		if (delay > 0f)
		{
			Futile.instance.StartDelayedCallback(UpdateAll, delay);
		}
		else
		{
			UpdateAll();
		}
	}
}
