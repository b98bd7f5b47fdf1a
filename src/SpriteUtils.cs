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
        node.scale = Mathf.Min(bounds.width / textureRect.width, bounds.height / textureRect.height);
        node.x = bounds.x + bounds.width * 0.5f;
        node.y = bounds.y + bounds.height * 0.5f;
    }
}
