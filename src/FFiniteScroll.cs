/*
 * Scrolls a fixed list of sized nodes by moving one inner container horizontally by the input
 * distance times `_scrollRatio`. `scrollOffsetX` converts between container position and input
 * distance. For example, with ratio 0.5, Scroll(100) moves the container to -50 and the offset
 * reads 100.
 */
using System.Collections.Generic;
using UnityEngine;

public class FFiniteScroll : FBaseContainer
{
    protected List<FSizedContainer> _nodes;
    protected FContainer _scrolledContainer;
    protected float _scrollRatio;
    protected float _size;

    public FFiniteScroll(float scrollRatio, float size, List<FSizedContainer> nodes)
    {
        _scrollRatio = scrollRatio;
        _size = size;
        _nodes = nodes;
        _scrolledContainer = new FContainer();
        AddChild(_scrolledContainer);
        foreach(FSizedContainer node in _nodes)
        {
            _scrolledContainer.AddChild(node);
        }
    }

    /// <summary>
    /// Only stores the size; the nodes and the scroll position are not changed.
    /// </summary>
    public void Resize(float size)
    {
        _size = size;
    }

    public void Scroll(float addX)
    {
        addX *= _scrollRatio;
        _scrolledContainer.x = _scrolledContainer.x - addX;
    }

    public List<FSizedContainer> nodes
    {
        get
        {
            return _nodes;
        }
    }

    public float scrollOffsetX
    {
        get
        {
            return -_scrolledContainer.x / _scrollRatio;
        }
        set
        {
            _scrolledContainer.x = -value * _scrollRatio;
        }
    }
}
