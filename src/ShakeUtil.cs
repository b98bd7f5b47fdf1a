using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shakes a node around its position, the amplitude dying out over the duration. The node is put
/// back where it was when the shake ends or is cancelled; a new shake cancels the running one.
/// </summary>
public static class ShakeUtil
{
    private static Dictionary<FNode, Shake> _shakes = new Dictionary<FNode, Shake>();

    public static void Cancel(FNode node)
    {
        Shake shake = null;
        _shakes.TryGetValue(node, out shake);
        if (shake != null)
        {
            shake.Stop();
        }
    }

    public static void Go(FNode node, float duration, float amplitude)
    {
        Cancel(node);
        _shakes.Add(node, new Shake(node, duration, amplitude));
    }

    private class Shake
    {
        private FNode _node;
        private Vector2 _position;
        private float _duration;
        private float _amplitude;
        private float _time;

        public Shake(FNode node, float duration, float amplitude)
        {
            _node = node;
            _position = node.GetPosition();
            _duration = duration;
            _amplitude = amplitude;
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
            float amplitude = _amplitude * (1f - _time / _duration);
            _node.x = _position.x + RXRandom.Range(-amplitude, amplitude);
            _node.y = _position.y + RXRandom.Range(-amplitude, amplitude);
        }

        public void Stop()
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
            _node.SetPosition(_position);
            _shakes.Remove(_node);
        }
    }
}
