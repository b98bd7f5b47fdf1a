/*
 * Saves and applies a character node's rotation, alpha and the tint of its first child sprite, on
 * top of what BaseCursor2D handles.
 */
using UnityEngine;

public class CharacterCursor2D : BaseCursor2D
{
    public float alpha;
    public Color color;
    public float rotation;

    /// <summary>
    /// For a container node, child 0 must be an FSprite, since the as cast gives null for anything
    /// else.
    /// </summary>
    public override void SetOnNode(FNode node)
    {
        base.SetOnNode(node);
        node.rotation = rotation;
        node.alpha = alpha;

        FContainer container = node as FContainer;
        if (container != null)
        {
            FSprite sprite = container.GetChildAt(0) as FSprite;
            sprite.color = color;
        }
    }

    /// <summary>
    /// The extra values are copied only from another CharacterCursor2D; other cursors leave them
    /// unchanged.
    /// </summary>
    public override void SetValuesFromCursor(BaseCursor2D cursor)
    {
        base.SetValuesFromCursor(cursor);

        CharacterCursor2D c = cursor as CharacterCursor2D;
        if (c != null)
        {
            rotation = c.rotation;
            alpha = c.alpha;
            color = c.color;
        }
    }

    public override void SetValuesFromNode(FNode node)
    {
        base.SetValuesFromNode(node);
        rotation = node.rotation;
        alpha = node.alpha;
        FContainer container = node as FContainer;
        if (container != null)
        {
            FSprite sprite = container.GetChildAt(0) as FSprite;
            color = sprite.color;
        }
    }
}
