// Stands in for GoKit (outside code): tweens played one after the other as one tween.
using System;
using System.Collections.Generic;

public class GoTweenChain : AbstractGoTween
{
    private List<AbstractGoTween> _tweens = new List<AbstractGoTween>();
    private List<float> _startTimes = new List<float>();

    /// <summary>
    /// Runs once play() is called.
    /// </summary>
    public GoTweenChain(GoTweenCollectionConfig config)
    {
        iterations = config.iterations;
        loopType = config.loopType;
    }

    /// <summary>
    /// The chain now drives the tween, so Go no longer ticks it on its own.
    /// </summary>
    public GoTweenChain append(AbstractGoTween tween)
    {
        Go.removeTween(tween);
        _startTimes.Add(duration);
        _tweens.Add(tween);
        duration += tween.totalDuration;
        return this;
    }

    protected override void begin()
    {
    }

    /// <summary>
    /// Each tween that has been reached is set at its own time, clamped to its length; one that
    /// reaches its end calls its onComplete.
    /// </summary>
    protected override void setTime(float iterationTime)
    {
        for (int i = 0; i < _tweens.Count; i++)
        {
            AbstractGoTween tween = _tweens[i];
            float localTime = Math.Max(0f, Math.Min(iterationTime - _startTimes[i], tween.totalDuration));
            if (tween.state != GoTweenState.Destroyed && (iterationTime >= _startTimes[i] || tween.didBegin)
                && localTime != tween.totalElapsedTime)
            {
                tween.goTo(localTime);
            }
        }
    }
}
