// Stands in for GoKit (outside code): the static tween API and the component that ticks every
// running tween by Time.deltaTime, once a frame.
using System.Collections.Generic;
using UnityEngine;

public class Go : MonoBehaviour
{
    public static GoEaseType defaultEaseType = GoEaseType.Linear;
    public static GoDuplicatePropertyRuleType duplicatePropertyRule = GoDuplicatePropertyRuleType.None;

    private static Go _instance;
    private List<AbstractGoTween> _tweens = new List<AbstractGoTween>();

    /// <summary>
    /// Made on first use, and again once the "GoKit" object has been destroyed (its tweens go
    /// with it).
    /// </summary>
    private static Go instance
    {
        get
        {
            if (_instance == null)
            {
                GameObject gameObject = new GameObject("GoKit");
                DontDestroyOnLoad(gameObject);
                _instance = gameObject.AddComponent<Go>();
            }
            return _instance;
        }
    }

    public static GoTween to(object target, float duration, GoTweenConfig config)
    {
        GoTween tween = new GoTween(target, duration, config);
        addTween(tween);
        return tween;
    }

    /// <summary>
    /// Tweens from the config's values to the target's current ones.
    /// </summary>
    public static GoTween from(object target, float duration, GoTweenConfig config)
    {
        config.isFrom = true;
        return to(target, duration, config);
    }

    public static void addTween(AbstractGoTween tween)
    {
        if (!instance._tweens.Contains(tween))
        {
            instance._tweens.Add(tween);
        }
    }

    public static void removeTween(AbstractGoTween tween)
    {
        if (_instance != null)
        {
            _instance._tweens.Remove(tween);
        }
    }

    /// <summary>
    /// Destroys them: none of their callbacks runs any more.
    /// </summary>
    public static void killAllTweensWithTarget(object target)
    {
        if (_instance == null)
        {
            return;
        }
        foreach (AbstractGoTween tween in _instance._tweens.ToArray())
        {
            if (tween.target == target)
            {
                tween.destroy();
            }
        }
    }

    /// <summary>
    /// Under RemoveRunningProperty a starting tween takes its properties away from the other
    /// tweens of the same target (one left with none is destroyed); under DontAddCurrentProperty
    /// it drops those the others already drive.
    /// </summary>
    internal static void applyDuplicatePropertyRule(GoTween tween)
    {
        if (duplicatePropertyRule == GoDuplicatePropertyRuleType.None || _instance == null)
        {
            return;
        }
        foreach (AbstractGoTween other in _instance._tweens.ToArray())
        {
            GoTween running = other as GoTween;
            if (running != null && running != tween && running.target == tween.target
                && (running.state == GoTweenState.Running || running.state == GoTweenState.Paused))
            {
                running.removeDuplicateProperties(tween, duplicatePropertyRule);
            }
        }
    }

    private void Update()
    {
        float deltaTime = Time.deltaTime;
        // Newest first: a tween's onComplete that stops one started after it (the other half of
        // a pair) finds it already stepped to the same point.
        AbstractGoTween[] tweens = _tweens.ToArray();
        System.Array.Reverse(tweens);
        foreach (AbstractGoTween tween in tweens)
        {
            if (tween.state != GoTweenState.Destroyed && tween.update(deltaTime) && tween.autoRemoveOnComplete)
            {
                _tweens.Remove(tween);
            }
        }
    }
}
