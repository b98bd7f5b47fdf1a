using UnityEngine;

public static class FlashUtil
{
    /// <summary>
    /// An additive copy of the sprite, tinted with color, is put in additiveContainer over the
    /// sprite and follows it while it fades out: after delay, over duration. It is then removed.
    /// </summary>
    public static void FlashOverFollow(FSprite sprite, Color color, FContainer additiveContainer, float delay, float duration)
    {
        FSprite overSprite = FxUtils.NewOverSprite(sprite, color);
        additiveContainer.AddChild(overSprite);
        new FollowUtil().Follow(overSprite, sprite);
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(HandleFlashDone);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        goTweenConfig.delay = delay;
        Go.to(overSprite, duration, goTweenConfig);
    }

    private static void HandleFlashDone(AbstractGoTween tween)
    {
        FNode overSprite = (FNode)((GoTween)tween).target;
        FollowUtil.Cancel(overSprite);
        overSprite.RemoveFromContainer();
    }
}
