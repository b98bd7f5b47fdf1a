// Stands in for Futile's FNode (outside code), written from its callers in src/. Only the drawing
// is not rebuilt: the renderer stand-in (FRenderer) describes the stage as text.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every node: position, scale, rotation (degrees, clockwise), alpha and visibility
/// relative to its container, and the conversions between its space and the global (screen point)
/// space through the whole parent chain, the stage included.
/// </summary>
public class FNode
{
    protected float _x;
    protected float _y;
    protected float _scaleX = 1f;
    protected float _scaleY = 1f;
    protected float _rotation;
    protected float _alpha = 1f;
    protected bool _isVisible = true;
    protected bool _isOnStage;
    protected FStage _stage;
    protected FContainer _container;
    protected int _depth;
    protected bool _isSingleTouchable;

    public object data;

    public FNode()
    {
    }

    public virtual float x
    {
        get { return _x; }
        set { _x = value; }
    }

    public virtual float y
    {
        get { return _y; }
        set { _y = value; }
    }

    public virtual float scaleX
    {
        get { return _scaleX; }
        set { _scaleX = value; }
    }

    public virtual float scaleY
    {
        get { return _scaleY; }
        set { _scaleY = value; }
    }

    /// <summary>
    /// Reads scaleX; setting it sets both axes.
    /// </summary>
    public virtual float scale
    {
        get { return _scaleX; }
        set { scaleX = value; scaleY = value; }
    }

    public virtual float rotation
    {
        get { return _rotation; }
        set { _rotation = value; }
    }

    public virtual float alpha
    {
        get { return _alpha; }
        set { _alpha = value; }
    }

    public virtual bool isVisible
    {
        get { return _isVisible; }
        set { _isVisible = value; }
    }

    public FContainer container
    {
        get { return _container; }
    }

    public bool isOnStage
    {
        get { return _isOnStage; }
    }

    /// <summary>
    /// Nodes drawn later get a higher priority; refreshed by the stage when a touch begins.
    /// </summary>
    public int touchPriority
    {
        get { return _depth; }
    }

    public void SetPosition(Vector2 position)
    {
        x = position.x;
        y = position.y;
    }

    public Vector2 GetPosition()
    {
        return new Vector2(_x, _y);
    }

    /// <summary>
    /// From this node's space to its container's space.
    /// </summary>
    internal Vector2 LocalToContainer(Vector2 point)
    {
        float radians = _rotation * Mathf.PI / 180f;
        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);
        float px = point.x * _scaleX;
        float py = point.y * _scaleY;
        return new Vector2(_x + px * cos + py * sin, _y - px * sin + py * cos);
    }

    /// <summary>
    /// From the container's space to this node's space.
    /// </summary>
    internal Vector2 ContainerToLocal(Vector2 point)
    {
        float radians = _rotation * Mathf.PI / 180f;
        float cos = Mathf.Cos(radians);
        float sin = Mathf.Sin(radians);
        float dx = point.x - _x;
        float dy = point.y - _y;
        return new Vector2((dx * cos - dy * sin) / _scaleX, (dx * sin + dy * cos) / _scaleY);
    }

    public Vector2 LocalToGlobal(Vector2 localPoint)
    {
        Vector2 point = localPoint;
        for (FNode node = this; node != null; node = node._container)
        {
            point = node.LocalToContainer(point);
        }
        return point;
    }

    public Vector2 GlobalToLocal(Vector2 globalPoint)
    {
        List<FNode> chain = new List<FNode>();
        for (FNode node = this; node != null; node = node._container)
        {
            chain.Add(node);
        }
        Vector2 point = globalPoint;
        for (int i = chain.Count - 1; i >= 0; i--)
        {
            point = chain[i].ContainerToLocal(point);
        }
        return point;
    }

    public Vector2 GetLocalTouchPosition(FTouch touch)
    {
        return GlobalToLocal(touch.position);
    }

    public bool IsAncestryVisible()
    {
        for (FNode node = this; node != null; node = node._container)
        {
            if (!node._isVisible)
            {
                return false;
            }
        }
        return true;
    }

    public void RemoveFromContainer()
    {
        if (_container != null)
        {
            _container.RemoveChild(this);
        }
    }

    public void MoveToFront()
    {
        if (_container != null)
        {
            _container.AddChild(this);
        }
    }

    public void MoveToBack()
    {
        if (_container != null)
        {
            _container.AddChildAtIndex(this, 0);
        }
    }

    /// <summary>
    /// The node must implement FSingleTouchableInterface; it receives touches while on the stage.
    /// </summary>
    public void EnableSingleTouch()
    {
        _isSingleTouchable = true;
        if (_isOnStage)
        {
            Futile.touchManager.AddSingleTouchTarget(this as FSingleTouchableInterface);
        }
    }

    public void DisableSingleTouch()
    {
        _isSingleTouchable = false;
        if (_isOnStage)
        {
            Futile.touchManager.RemoveSingleTouchTarget(this as FSingleTouchableInterface);
        }
    }

    public virtual void HandleAddedToStage()
    {
        _isOnStage = true;
        if (_isSingleTouchable)
        {
            Futile.touchManager.AddSingleTouchTarget(this as FSingleTouchableInterface);
        }
    }

    public virtual void HandleRemovedFromStage()
    {
        _isOnStage = false;
        if (_isSingleTouchable)
        {
            Futile.touchManager.RemoveSingleTouchTarget(this as FSingleTouchableInterface);
        }
    }

    internal void SetContainer(FContainer container)
    {
        _container = container;
    }

    internal void SetStage(FStage stage)
    {
        _stage = stage;
    }

    /// <summary>
    /// Gives this node (and a container's children) the next depths in drawing order.
    /// </summary>
    internal virtual int UpdateDepth(int depth)
    {
        _depth = depth;
        return depth + 1;
    }
}
