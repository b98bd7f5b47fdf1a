/// <summary>
/// Debounces a callback. Each Request stops any pending Futile delayed call of
/// HandleInactiveTimerComplete and schedules it again, so the callback fires only after the delay
/// passes with no newer request. Each constructor stores one callback form. Request(float) uses the
/// given delay for that call only.
/// </summary>
public class DelayedActionAbsord
{
	private System.Action _callback0;

	private System.Action<object> _callback1;

	private object _callback1Object;

	private float _inactiveDelay;

	public DelayedActionAbsord(System.Action callback, float inactiveDelay)
	{
		_callback0 = callback;
		_inactiveDelay = inactiveDelay;
	}

	public DelayedActionAbsord(System.Action<object> callback, object param, float inactiveDelay)
	{
		_callback1 = callback;
		_callback1Object = param;
		_inactiveDelay = inactiveDelay;
	}

	protected void HandleInactiveTimerComplete()
	{
		if (_callback0 != null)
		{
			_callback0();
		}
		if (_callback1 != null)
		{
			_callback1(_callback1Object);
		}
	}

	public void Request()
	{
		Futile.instance.StopDelayedCall(HandleInactiveTimerComplete);
		Futile.instance.StartDelayedCallback(HandleInactiveTimerComplete, _inactiveDelay);
	}

	public void Request(float overwriteDelay)
	{
		Futile.instance.StopDelayedCall(HandleInactiveTimerComplete);
		Futile.instance.StartDelayedCallback(HandleInactiveTimerComplete, overwriteDelay);
	}
}
