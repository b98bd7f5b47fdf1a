// Stands in for GoKit (outside code): the clock shared by single tweens and chains (delay first,
// then the iterations, restarted or ping-ponged) and their callbacks.
using System;

public abstract class AbstractGoTween
{
    public object target { get; protected set; }
    public float duration { get; protected set; }
    public float delay { get; protected set; }
    public int iterations { get; protected set; }
    public GoLoopType loopType { get; protected set; }
    public GoTweenState state { get; protected set; }
    public float totalElapsedTime { get; protected set; }
    public bool autoRemoveOnComplete = true;

    protected Action<AbstractGoTween> _onComplete;
    protected Action<AbstractGoTween> _onBegin;
    protected Action<AbstractGoTween> _onUpdate;

    internal bool didBegin;
    private float _elapsedDelay;

    /// <summary>
    /// Infinite when iterations is -1.
    /// </summary>
    public float totalDuration
    {
        get { return iterations < 0 ? float.PositiveInfinity : duration * iterations; }
    }

    public void setOnCompleteHandler(Action<AbstractGoTween> onComplete)
    {
        _onComplete = onComplete;
    }

    public void play()
    {
        state = GoTweenState.Running;
        Go.addTween(this);
    }

    public void pause()
    {
        state = GoTweenState.Paused;
    }

    /// <summary>
    /// Jumps to the end (a finite tween only): last values set, onComplete called.
    /// </summary>
    public void complete()
    {
        if (iterations >= 0 && state != GoTweenState.Destroyed)
        {
            state = GoTweenState.Running;
            goTo(totalDuration);
        }
    }

    /// <summary>
    /// Stops it where it is; it never calls back again.
    /// </summary>
    public void destroy()
    {
        state = GoTweenState.Destroyed;
        Go.removeTween(this);
    }

    /// <summary>
    /// Advances by deltaTime, the delay first; true once complete.
    /// </summary>
    public bool update(float deltaTime)
    {
        if (state != GoTweenState.Running)
        {
            return state == GoTweenState.Complete;
        }
        if (!didBegin)
        {
            _elapsedDelay += deltaTime;
            if (_elapsedDelay < delay)
            {
                return false;
            }
            deltaTime = _elapsedDelay - delay;
        }
        goTo(totalElapsedTime + deltaTime);
        return state == GoTweenState.Complete;
    }

    /// <summary>
    /// Sets the tween at time (since its first iteration began): begins it if need be, applies the
    /// time within the current iteration (reversed on odd ping-pong ones) and completes it at the end.
    /// </summary>
    internal void goTo(float time)
    {
        if (!didBegin)
        {
            didBegin = true;
            begin();
            if (_onBegin != null)
            {
                _onBegin(this);
            }
        }
        bool done = iterations >= 0 && time >= totalDuration;
        totalElapsedTime = done ? totalDuration : time;
        int iteration = done ? iterations - 1 : (duration > 0f ? (int)(time / duration) : 0);
        float iterationTime = done ? duration : time - iteration * duration;
        setTime(loopType == GoLoopType.PingPong && iteration % 2 == 1 ? duration - iterationTime : iterationTime);
        if (_onUpdate != null)
        {
            _onUpdate(this);
        }
        if (done && state == GoTweenState.Running)
        {
            state = GoTweenState.Complete;
            if (_onComplete != null)
            {
                _onComplete(this);
            }
        }
        else if (!done && state == GoTweenState.Complete)
        {
            state = GoTweenState.Running;
        }
    }

    protected abstract void begin();

    protected abstract void setTime(float iterationTime);
}
