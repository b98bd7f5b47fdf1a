/*
 * Carries a sprite's look between nodes and other cursors on top of the base cursor's values.
 * SetValuesFromNode captures a node, SetValuesFromCursor copies another cursor, and SetOnNode
 * applies the values back; each calls the base first.
 */
using UnityEngine;

/// <summary>
/// Snapshot of a sprite: global position, rotation, scale, alpha and element.
/// </summary>
public class SpriteCursor2D : BaseCursor2D
{
    /// <summary>
    /// Alpha and scale start at 1, so an uncaptured cursor leaves a node's size and opacity as is.
    /// </summary>
    public float alpha = 1f;
    public FAtlasElement element;
    public float rotation;
    public float scaleX = 1f;
    public float scaleY = 1f;

    public override void SetOnNode(FNode node)
    {
        base.SetOnNode(node);
        node.rotation = rotation;
        node.scaleX = scaleX;
        node.scaleY = scaleY;
        node.alpha = alpha;

        // Only sprites take an element, and a null element keeps the sprite's own.
        FSprite sprite = node as FSprite;
        if (sprite != null && element != null)
        {
            sprite.element = element;
        }
    }

    public override void SetValuesFromCursor(BaseCursor2D cursor)
    {
        base.SetValuesFromCursor(cursor);

        // From a plain BaseCursor2D only the base values are copied; these fields keep theirs.
        SpriteCursor2D c = cursor as SpriteCursor2D;
        if (c != null)
        {
            rotation = c.rotation;
            scaleX = c.scaleX;
            scaleY = c.scaleY;
            alpha = c.alpha;
            element = c.element;
        }
    }

    public override void SetValuesFromNode(FNode node)
    {
        base.SetValuesFromNode(node);
        rotation = node.rotation;
        scaleX = node.scaleX;
        scaleY = node.scaleY;
        alpha = node.alpha;

        FSprite sprite = node as FSprite;
        if (sprite != null)
        {
            element = sprite.element;
        }
    }
}
