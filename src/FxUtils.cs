using UnityEngine;

/// <summary>
/// Generic node effects made of GoKit tweens on the node itself, so CancelActions ends all of them.
/// A fade leaves the node in its container unless removeFromContainer is set.
/// </summary>
public class FxUtils
{
    // The oscillations run until cancelled.
    private const float OSCIL_DURATION = 1000000f;

    protected FxUtils()
    {
    }

    public static void Bump(FNode node, float duration, float scale)
    {
        // Grows to scale times the current size and back: two ping-pong halves of the duration.
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("scale", node.scale * scale, false).setIterations(2, GoLoopType.PingPong);
        goTweenConfig.setEaseType(GoEaseType.SineInOut);
        Go.to(node, duration * 0.5f, goTweenConfig);
    }

    public static void CancelActions(FNode node)
    {
        Go.killAllTweensWithTarget(node);
    }

    public static void FadeIn(FNode node, float duration)
    {
        FadeTo(node, 1f, duration);
    }

    public static void FadeOut(FNode node, float duration, bool removeFromContainer = false)
    {
        FadeTo(node, 0f, duration, removeFromContainer);
    }

    public static void FadeTo(FNode node, float alpha, float duration, bool removeFromContainer = false)
    {
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", alpha, false);
        if (removeFromContainer)
        {
            goTweenConfig.onComplete(FxHelper.Instance.RemoveFromContainer);
        }
        Go.to(node, duration, goTweenConfig);
    }

    /// <summary>
    /// An additive copy of the sprite, tinted with color, is laid over it and fades out in 0.5 s.
    /// </summary>
    public static void Flash(FSprite sprite, Color color)
    {
        FSprite overSprite = NewOverSprite(sprite, color);
        overSprite.SetPosition(sprite.GetPosition());
        sprite.container.AddChild(overSprite);
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(overSprite, 0.5f, goTweenConfig);
    }

    /// <summary>
    /// An additive copy of the sprite (its element, scale and rotation), tinted with color.
    /// </summary>
    internal static FSprite NewOverSprite(FSprite sprite, Color color)
    {
        FSprite overSprite = new FSprite(sprite.element)
        {
            scaleX = sprite.scaleX,
            scaleY = sprite.scaleY,
            rotation = sprite.rotation
        };
        overSprite.shader = FShader.AdditiveColor;
        overSprite.color = color;
        return overSprite;
    }

    /// <summary>
    /// Swings the node around its position, ampX and ampY each way, once per period, until cancelled.
    /// </summary>
    public static void Oscil(FNode node, float period, float ampX, float ampY)
    {
        GoTweenConfig goTweenConfig = new GoTweenConfig().oscillateFloatProp("x", ampX, period, true).oscillateFloatProp("y", ampY, period, true);
        Go.to(node, OSCIL_DURATION, goTweenConfig);
    }

    /// <summary>
    /// Swings alpha between its value and alpha (and as far past it on the other side).
    /// </summary>
    public static void OscilAlpha(FSprite sprite, float period, float alpha)
    {
        Go.to(sprite, OSCIL_DURATION, new GoTweenConfig().oscillateFloatProp("alpha", alpha, period, false));
    }

    public static void OscilColor(FSprite sprite, float period, Color color)
    {
        Go.to(sprite, OSCIL_DURATION, new GoTweenConfig().oscillateColorProp("color", color, period, false));
    }

    public static void OscilScale(FNode node, float period, float ampX, float ampY)
    {
        GoTweenConfig goTweenConfig = new GoTweenConfig().oscillateFloatProp("scaleX", ampX, period, true).oscillateFloatProp("scaleY", ampY, period, true);
        Go.to(node, OSCIL_DURATION, goTweenConfig);
    }
}
