using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Motions of nodes around their positions, at most one a node: a new one cancels the running one.
/// A motion lasts its duration and moves the node by offset(time, damping), the damping falling
/// from 1 to nothing over the duration; the node is put back where it was when the motion ends or
/// is cancelled. ShakeUtil and CenteredOscilUtil each keep their own.
/// </summary>
public class CenteredMotions
{
    private Dictionary<FNode, Motion> _motions = new Dictionary<FNode, Motion>();

    public void Cancel(FNode node)
    {
        Motion motion = null;
        _motions.TryGetValue(node, out motion);
        if (motion != null)
        {
            motion.Stop();
        }
    }

    public void Go(FNode node, float duration, Func<float, float, Vector2> offset)
    {
        Cancel(node);
        _motions.Add(node, new Motion(this, node, duration, offset));
    }

    private class Motion
    {
        private CenteredMotions _owner;
        private FNode _node;
        private Vector2 _position;
        private float _duration;
        private Func<float, float, Vector2> _offset;
        private float _time;

        public Motion(CenteredMotions owner, FNode node, float duration, Func<float, float, Vector2> offset)
        {
            _owner = owner;
            _node = node;
            _position = node.GetPosition();
            _duration = duration;
            _offset = offset;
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
            _node.SetPosition(_position + _offset(_time, 1f - _time / _duration));
        }

        public void Stop()
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
            _node.SetPosition(_position);
            _owner._motions.Remove(_node);
        }
    }
}
