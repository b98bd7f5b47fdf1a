using UnityEngine;

public static class SizedContainerUtils
{
    /// <summary>
    /// Scales the container, whose content is centred on its origin, to the largest size that fits in
    /// bounds, and places it in bounds as align says. NONE keeps its position.
    /// </summary>
    public static void Fit(FSizedContainer container, Rect bounds, NodeAlign align)
    {
        Fit(container, container.width, container.height, bounds, align);
    }

    /// <summary>
    /// The same for a node of width by height before scaling.
    /// </summary>
    internal static void Fit(FNode node, float width, float height, Rect bounds, NodeAlign align)
    {
        node.scale = Mathf.Min(bounds.width / width, bounds.height / height);
        float halfWidth = width * node.scale * 0.5f;
        float halfHeight = height * node.scale * 0.5f;
        if (align == NodeAlign.NONE)
        {
            return;
        }
        float x = bounds.x + bounds.width * 0.5f;
        float y = bounds.y + bounds.height * 0.5f;
        if (align == NodeAlign.LEFT || align == NodeAlign.TOPLEFT || align == NodeAlign.BOTTOMLEFT)
        {
            x = bounds.x + halfWidth;
        }
        else if (align == NodeAlign.RIGHT || align == NodeAlign.TOPRIGHT || align == NodeAlign.BOTTOMRIGHT)
        {
            x = bounds.x + bounds.width - halfWidth;
        }
        if (align == NodeAlign.TOP || align == NodeAlign.TOPLEFT || align == NodeAlign.TOPRIGHT)
        {
            y = bounds.y + bounds.height - halfHeight;
        }
        else if (align == NodeAlign.BOTTOM || align == NodeAlign.BOTTOMLEFT || align == NodeAlign.BOTTOMRIGHT)
        {
            y = bounds.y + halfHeight;
        }
        node.x = x;
        node.y = y;
    }
}
