/*
 * A screen-edge panel that shows one sized node on a background button, scaled to the node and
 * docked to a chosen side. The panel starts hidden. SetNode either swaps the node at once or, when
 * animated and already visible, fades and slides the panel out, swaps in
 * HandleTransitionOutCompleted and fades back in. _transitionTween holds the single running show
 * or hide tween and is destroyed before a new one starts, so transitions cut each other off rather
 * than overlap.
 */
using UnityEngine;

public class FSizedInfo : FContainer
{
	protected FButton _bg;
	protected FSizedContainer _node;
	protected FInfoPosition _side;
	protected FSizedContainer _transitionNode;
	protected GoTween _transitionTween;
	
	public FSizedInfo(FInfoPosition side, Color bgColor, float bgAlpha)
	{
		_side = side;
		
		_bg = new FButton("Futile_White", "Futile_White");
		_bg.sprite.color = bgColor;
		_bg.sprite.alpha = bgAlpha;
		AddChild(_bg);
		
		isVisible = false;
		alpha = 0f;
	}
	
	public Vector2 GetNodeGlobalPosition()
	{
		return _bg.GetPosition();
	}

	protected void HandleTransitionOutCompleted(AbstractGoTween tween)
	{
		alpha = 0f;
		isVisible = false;
		
		// The node queued by SetNode is installed only after the fade-out finishes; the panel is
		// then shown again.
		ReplaceNode(_transitionNode);
		_transitionNode = null;
		
		Show(true);
	}
	
	public void HideAndRemove()
	{
		if (_transitionTween != null)
		{
			_transitionTween.destroy();
		}
		
		GoTweenConfig config = new GoTweenConfig().floatProp("alpha", 0);
		config.easeType = GoEaseType.Linear;
		config.onComplete(FxHelper.Instance.RemoveFromContainer);
		
		_transitionTween = Go.to(this, 0.2f, config);
	}

	public void Layout()
	{
		if (_node != null)
		{
			// Scales the background so its hit rect matches the node's scaled size.
			_bg.scaleX = (_node.width * _node.scaleX) / _bg.hitRect.width;
			_bg.scaleY = (_node.height * _node.scaleY) / _bg.hitRect.height;
			
			switch (_side)
			{
				case FInfoPosition.Left:
					// Puts the background's left edge on the screen's left edge, half the node's
					// width inward from -halfWidth.
					_bg.x = -Futile.screen.halfWidth + (_node.width * _node.scaleX * 0.5f);
					_bg.y = 0f;
					break;
					
				case FInfoPosition.Right:
					_bg.x = Futile.screen.halfWidth - (_node.width * _node.scaleX * 0.5f);
					_bg.y = 0f;
					break;
					
				case FInfoPosition.Top:
					_bg.y = Futile.screen.halfHeight - (_node.height * _node.scaleY * 0.5f);
					_bg.x = 0f;
					break;
					
				case FInfoPosition.Bottom:
					_bg.y = -Futile.screen.halfHeight + (_node.height * _node.scaleY * 0.5f);
					_bg.x = 0f;
					break;
			}
			
			if (_node != null)
			{
				_node.x = _bg.x;
				_node.y = _bg.y;
			}
		}
	}

	protected void ReplaceNode(FSizedContainer node)
	{
		// A null node or the current node is ignored. The new node is detached from any other
		// container before it is added.
		if (node != _node && node != null)
		{
			if (_node != null && _node.container != null)
			{
				_node.RemoveFromContainer();
			}

			if (node.container != null)
			{
				node.RemoveFromContainer();
			}

			AddChild(node);
			_node = node;
			Layout();
		}
	}
	
	public void Resize()
	{
		Layout();
	}
	
	public void SetNode(FSizedContainer node, bool animated)
	{
		if (!animated)
		{
			ReplaceNode(node);
		}
		else if (isVisible)
		{
			_transitionNode = node;
			Show(false);
		}
		else
		{
			ReplaceNode(node);
			Show(true);
		}
	}
	
	public void SetSidePosition(FInfoPosition side)
	{
		_side = side;
		Layout();
	}
	
	protected void Show(bool visible)
	{
		if (_transitionTween != null)
		{
			_transitionTween.destroy();
		}
		
		if (visible)
		{
			isVisible = true;
			
			// Showing tweens the panel back to the origin, undoing any offset left by a previous
			// hide.
			GoTweenConfig config = new GoTweenConfig().floatProp("x", 0).floatProp("y", 0).floatProp("alpha", 1);
			config.easeType = GoEaseType.ExpoOut;
			_transitionTween = Go.to(this, 0.35f, config);
		}
		else
		{
			GoTweenConfig config = new GoTweenConfig().floatProp("alpha", 0);
			config.onComplete(HandleTransitionOutCompleted);
			switch (_side)
			{
				case FInfoPosition.Left:
					// Relative offset: the panel slides 20 units toward its own screen edge while
					// it fades out.
					config.floatProp("x", -20, true);
					break;
					
				case FInfoPosition.Right:
					config.floatProp("x", 20, true);
					break;
					
				case FInfoPosition.Top:
					config.floatProp("y", 20, true);
					break;
					
				case FInfoPosition.Bottom:
					config.floatProp("y", -20, true);
					break;
			}
			config.easeType = GoEaseType.ExpoIn;
			_transitionTween = Go.to(this, 0.35f, config);
		}
	}
	
	public FSizedContainer node
	{
		get { return _node; }
	}
}
