using UnityEngine;

public static class SpriteUtils
{
    /// <summary>
    /// Scales the sprite, keeping its aspect ratio, to the largest size that fits in bounds, and
    /// centres it there.
    /// </summary>
    public static void Fit(FNode node, Rect bounds)
    {
        Rect textureRect = ((FSprite)node).textureRect;
        SizedContainerUtils.Fit(node, textureRect.width, textureRect.height, bounds, NodeAlign.CENTER);
    }
}
