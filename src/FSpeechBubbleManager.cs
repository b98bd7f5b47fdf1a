using System;
using UnityEngine;

/// <summary>
/// Builds speech bubbles around a content, inside a visible area (the whole screen while
/// defaultVisibleArea has no width), and animates them in and out.
/// </summary>
public class FSpeechBubbleManager
{
    private static readonly FSpeechBubbleManager instance = new FSpeechBubbleManager();

    public Color defaultBackgroundColor = Color.white;
    public FContainer defaultContainer;
    public float defaultContentMarginX = 10f;
    public float defaultContentMarginY = 10f;
    public float defaultPointerBase = 10f;
    public float defaultPointerLength = 10f;
    public Action<FDrawingSprite> defaultStyleBorderAction;
    public Rect defaultVisibleArea;

    private FSpeechBubbleManager()
    {
    }

    public static FSpeechBubbleManager Instance
    {
        get { return instance; }
    }

    /// <summary>
    /// The bubble's pointer stops pointerMargin short of pointTo (a global position).
    /// </summary>
    public FSpeechBubble Show(FSizedContainer content, Vector2 pointTo, float pointerMargin)
    {
        return Show(content, content.width, content.height, defaultContentMarginX, defaultContentMarginY, pointTo, defaultPointerLength, defaultPointerBase, pointerMargin, defaultBackgroundColor, defaultContainer, defaultVisibleArea);
    }

    public FSpeechBubble Show(FNode content, float width, float height, float contentMarginX, float contentMarginY, Vector2 pointTo, float pointerLength, float pointerBase, Color backgroundColor, FContainer container, Rect visibleArea)
    {
        return Show(content, width, height, contentMarginX, contentMarginY, pointTo, pointerLength, pointerBase, 0f, backgroundColor, container, visibleArea);
    }

    /// <summary>
    /// The bubble goes above the point, or below it when there is no room above, and is kept
    /// inside the visible area.
    /// </summary>
    protected FSpeechBubble Show(FNode content, float width, float height, float contentMarginX, float contentMarginY, Vector2 pointTo, float pointerLength, float pointerBase, float pointerMargin, Color backgroundColor, FContainer container, Rect visibleArea)
    {
        float w = width + 2 * contentMarginX;
        float h = height + 2 * contentMarginY;
        Rect area = (visibleArea.width > 0) ? visibleArea : new Rect(-Futile.screen.halfWidth, -Futile.screen.halfHeight, Futile.screen.width, Futile.screen.height);
        float distance = pointerLength + pointerMargin;

        Vector2 center = new Vector2(pointTo.x, pointTo.y + distance + h * 0.5f);
        if (center.y + h * 0.5f > area.y + area.height)
        {
            float below = pointTo.y - distance - h * 0.5f;
            if (below - h * 0.5f >= area.y || pointTo.y - area.y > area.y + area.height - pointTo.y)
            {
                center.y = below;
            }
        }
        center.x = Mathf.Max(area.x + w * 0.5f, Mathf.Min(center.x, area.x + area.width - w * 0.5f));
        center.y = Mathf.Max(area.y + h * 0.5f, Mathf.Min(center.y, area.y + area.height - h * 0.5f));

        FSpeechBubble bubble = new FSpeechBubble(defaultStyleBorderAction, pointerBase);
        bubble.backgroundColor = backgroundColor;
        container.AddChild(bubble);
        bubble.SetPosition(container.GlobalToLocal(center));
        bubble.SetSizeAndPointer(w, h, container.GlobalToLocal(pointTo) - bubble.GetPosition(), pointerLength);

        content.SetPosition(Vector2.zero);
        bubble.AddChild(content);

        return bubble;
    }

    /// <summary>
    /// Removes the bubble at once for a duration of 0, else once it has faded out.
    /// </summary>
    public static void TransitionFadeOut(FSpeechBubble bubble, float duration)
    {
        if (duration <= 0)
        {
            bubble.RemoveFromContainer();
        }
        else
        {
            FxUtils.FadeOut(bubble, duration, true);
        }
    }

    /// <summary>
    /// Grows the bubble from nothing to its size, overshooting a little.
    /// </summary>
    public static void TransitionPop(FSpeechBubble bubble)
    {
        bubble.scale = 0f;
        Go.to(bubble, 0.3f, new GoTweenConfig().floatProp("scale", 1f).setEaseType(GoEaseType.BackOut));
    }
}
