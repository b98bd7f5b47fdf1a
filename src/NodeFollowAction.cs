/*
 * For a set number of seconds, calls a callback every frame with the node's origin in global
 * coordinates, then unsubscribes itself from Futile's update signal. The callback runs before the
 * countdown is checked, so it fires at least once.
 */
using System;
using UnityEngine;

public class NodeFollowAction
{
    protected Action<Vector2> _action;
    protected float _countDown;
    protected FNode _node;

    public NodeFollowAction(FNode node)
    {
        _node = node;
    }

    protected virtual void HandleUpdate()
    {
        _action(_node.LocalToGlobal(Vector2.zero));
        _countDown -= Time.deltaTime;
        if (_countDown <= 0)
        {
            Stop();
        }
    }

    public virtual void Start(Action<Vector2> action, float duration)
    {
        _countDown = duration;
        _action = action;
        Futile.instance.SignalUpdate += HandleUpdate;
    }

    public virtual void Stop()
    {
        _countDown = 0;
        Futile.instance.SignalUpdate -= HandleUpdate;
    }
}
