/*
 * Contract for objects that receive all the current touches in a single call.
 */
using UnityEngine;

public interface FMultiTouchableInterface
{
	void HandleMultiTouch(FTouch[] touches);
}
