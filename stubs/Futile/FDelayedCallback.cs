// Stands in for Futile's FDelayedCallback (outside code), written from its callers in src/.
using System;

/// <summary>
/// A call waiting in Futile's list until its delay (game time) has run out.
/// </summary>
public class FDelayedCallback
{
    public Action func;
    public Action<object> funcWithParam;
    public object param;
    public float timeRemaining;

    public FDelayedCallback(Action func, float delay)
    {
        this.func = func;
        timeRemaining = delay;
    }

    public FDelayedCallback(Action<object> funcWithParam, object param, float delay)
    {
        this.funcWithParam = funcWithParam;
        this.param = param;
        timeRemaining = delay;
    }

    internal void Call()
    {
        if (func != null)
        {
            func();
        }
        else
        {
            funcWithParam(param);
        }
    }
}
