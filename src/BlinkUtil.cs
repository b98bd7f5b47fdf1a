/*
 * Go hands the Blink to Futile's update signal, which keeps it alive until its handler
 * unsubscribes itself once the clock passes duration.
 */
using UnityEngine;

/// <summary>
/// After delay, toggles a node's visibility every interval during duration, then leaves it visible.
/// </summary>
public static class BlinkUtil
{
    public static void Go(FNode node, float duration, float interval = 0.1f, float delay = 0f)
    {
        new Blink(node, duration, interval, delay);
    }

    private class Blink
    {
        private FNode _node;
        private float _duration;
        private float _interval;
        private float _time;

        public Blink(FNode node, float duration, float interval, float delay)
        {
            _node = node;
            _duration = duration;
            _interval = interval;
            // The clock starts at minus delay, so the node is left alone during the delay and
            // duration counts from its end.
            _time = -delay;
            Futile.instance.SignalUpdate += HandleUpdate;
        }

        private void HandleUpdate()
        {
            _time += Time.deltaTime;
            if (_time >= _duration)
            {
                Futile.instance.SignalUpdate -= HandleUpdate;
                _node.isVisible = true;
            }
            else if (_time >= 0f)
            {
                // The first interval is hidden: with interval 0.1, time 0.05 gives 0 (hidden) and
                // 0.15 gives 1 (shown).
                _node.isVisible = Mathf.FloorToInt(_time / _interval) % 2 == 1;
            }
        }
    }
}
