// Stands in for Futile's FContainer (outside code), written from its callers in src/.
using System.Collections.Generic;

/// <summary>
/// A node holding child nodes, drawn in list order (the last child on top). A child joins the
/// stage (HandleAddedToStage) when it is added to a container that is on the stage, and leaves it
/// when it is removed or its container leaves.
/// </summary>
public class FContainer : FNode
{
    // Public: the game reads a page's children from outside (Main.Shop).
    public List<FNode> _childNodes = new List<FNode>();

    public FContainer()
    {
    }

    /// <summary>
    /// Adds the node on top of the other children; a child already here just moves to the top.
    /// </summary>
    public void AddChild(FNode node)
    {
        AddChildAtIndex(node, _childNodes.Count);
    }

    public void AddChildAtIndex(FNode node, int index)
    {
        int oldIndex = _childNodes.IndexOf(node);
        if (oldIndex != -1)
        {
            _childNodes.RemoveAt(oldIndex);
            _childNodes.Insert(System.Math.Min(index, _childNodes.Count), node);
            return;
        }
        node.RemoveFromContainer();
        _childNodes.Insert(System.Math.Min(index, _childNodes.Count), node);
        node.SetContainer(this);
        if (_isOnStage)
        {
            node.SetStage(_stage);
            node.HandleAddedToStage();
        }
    }

    public void RemoveChild(FNode node)
    {
        if (!_childNodes.Remove(node))
        {
            return;
        }
        if (node.isOnStage)
        {
            node.HandleRemovedFromStage();
            node.SetStage(null);
        }
        node.SetContainer(null);
    }

    public void RemoveAllChildren()
    {
        foreach (FNode node in _childNodes.ToArray())
        {
            RemoveChild(node);
        }
    }

    public FNode GetChildAt(int index)
    {
        return _childNodes[index];
    }

    public int GetChildCount()
    {
        return _childNodes.Count;
    }

    public override void HandleAddedToStage()
    {
        base.HandleAddedToStage();
        foreach (FNode node in _childNodes.ToArray())
        {
            node.SetStage(_stage);
            node.HandleAddedToStage();
        }
    }

    public override void HandleRemovedFromStage()
    {
        base.HandleRemovedFromStage();
        foreach (FNode node in _childNodes.ToArray())
        {
            node.HandleRemovedFromStage();
            node.SetStage(null);
        }
    }

    internal override int UpdateDepth(int depth)
    {
        depth = base.UpdateDepth(depth);
        foreach (FNode node in _childNodes)
        {
            depth = node.UpdateDepth(depth);
        }
        return depth;
    }
}
