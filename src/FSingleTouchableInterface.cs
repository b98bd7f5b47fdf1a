/*
 * Contract for per-touch handlers with a priority; only the began handler returns a bool.
 */
using UnityEngine;

public interface FSingleTouchableInterface
{
	int touchPriority {get;}
	bool HandleSingleTouchBegan(FTouch touch);	
	void HandleSingleTouchMoved(FTouch touch);
	void HandleSingleTouchEnded(FTouch touch);
	void HandleSingleTouchCanceled(FTouch touch); 
}
