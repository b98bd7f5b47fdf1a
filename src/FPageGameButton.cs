/*
 * A button that hands an ongoing touch to its PageGame once the finger moves off it and the page
 * accepts the touch. After that, moves, ends and cancels go to the page until the touch finishes,
 * when _passToPage resets.
 */
using UnityEngine;

public class FPageGameButton : FButton
{
	protected PageGame _page;
	protected bool _passToPage;
	
	public FPageGameButton(PageGame page, string upElementName, string downElementName, string overElementName, string clickSoundName) : base(upElementName, downElementName, overElementName, clickSoundName)
	{
		_page = page;
	}
	
	override public bool HandleSingleTouchBegan(FTouch touch) 
	{
		// While the ads manager catches touches, the button refuses new touches.
		if (MyAdsManager.Instance.CatchesTouches())
			return false;
			
		return base.HandleSingleTouchBegan(touch);
	}

	override public void HandleSingleTouchCanceled(FTouch touch)
	{
		if (_passToPage)
		{
			_page.HandleSingleTouchCanceled(touch);
			_passToPage = false;
		}
		else
		{
			base.HandleSingleTouchCanceled(touch);
		}
	}

	override public void HandleSingleTouchEnded(FTouch touch) 
	{	
		if (_passToPage)
		{
			_page.HandleSingleTouchEnded(touch);
			_passToPage = false;
		}
		else
		{
			base.HandleSingleTouchEnded(touch);
		}
	}

	override public void HandleSingleTouchMoved(FTouch touch)
	{
		if (_passToPage)
		{
			_page.HandleSingleTouchMoved(touch);
		}
		else
		{
			bool isTouchDown = _isTouchDown;
			base.HandleSingleTouchMoved(touch);
			
			// The finger has just left the button. If the page claims the touch, the button
			// cancels its own pressed state.
			if (!_isTouchDown && isTouchDown)
			{
				if (_page.HandleSingleTouchBegan(touch))
				{
					_passToPage = true;
					base.HandleSingleTouchCanceled(touch);
				}
			}
		}
	}
}
