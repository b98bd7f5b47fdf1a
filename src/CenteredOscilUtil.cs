using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Swings a node around its position on each axis with its own amplitude and period, damped to
/// nothing over the duration. The node is put back when it ends or is cancelled.
/// </summary>
public static class CenteredOscilUtil
{
    private static Dictionary<FNode, Oscil> _oscils = new Dictionary<FNode, Oscil>();

    public static void Cancel(FNode node)
    {
        Oscil oscil = null;
        _oscils.TryGetValue(node, out oscil);
        if (oscil != null)
        {
            oscil.Stop();
        }
    }

    public static void Go(FNode node, float duration, float ampX, float periodX, float ampY, float periodY)
    {
        Cancel(node);
        _oscils.Add(node, new Oscil(node, duration, ampX, periodX, ampY, periodY));
    }

    private class Oscil
    {
        private FNode _node;
        private Vector2 _position;
        private float _duration;
        private Vector2 _amplitude;
        private Vector2 _period;
        private float _time;

        public Oscil(FNode node, float duration, float ampX, float periodX, float ampY, float periodY)
        {
            _node = node;
            _position = node.GetPosition();
            _duration = duration;
            _amplitude = new Vector2(ampX, ampY);
            _period = new Vector2(periodX, periodY);
            Futile.instance.SignalUpdate += HandleUpdate;
        }

        private void HandleUpdate()
        {
            _time += Time.deltaTime;
            if (_time >= _duration)
            {
                Stop();
                return;
            }
            float damping = 1f - _time / _duration;
            _node.x = _position.x + _amplitude.x * damping * Mathf.Sin(_time * 2f * Mathf.PI / _period.x);
            _node.y = _position.y + _amplitude.y * damping * Mathf.Sin(_time * 2f * Mathf.PI / _period.y);
        }

        public void Stop()
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
            _node.SetPosition(_position);
            _oscils.Remove(_node);
        }
    }
}
