using UnityEngine;

public static class SizedContainerUtils
{
    /// <summary>
    /// Scales the container, whose content is centred on its origin, to the largest size that fits in
    /// bounds, and places it in bounds as align says. NONE keeps its position.
    /// </summary>
    public static void Fit(FSizedContainer container, Rect bounds, NodeAlign align)
    {
        container.scale = Mathf.Min(bounds.width / container.width, bounds.height / container.height);
        float halfWidth = container.width * container.scale * 0.5f;
        float halfHeight = container.height * container.scale * 0.5f;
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
        container.x = x;
        container.y = y;
    }
}
