/*
 * Spawns short visual effects for the board and the interface: dizzy stars, blood streaks,
 * flashes, floating text notes and expanding octagon waves. Each static method builds a display
 * node and attaches it to a given container or to the current page of Main.instance. It then
 * starts GoKit tweens whose completion passes the node to FxHelper.Instance.RemoveFromContainer,
 * so callers need not clean up. The TextNote overloads fill in defaults and funnel into one that
 * builds the label, which LabelNote then clamps and animates. A single instance is exposed, but
 * every effect method is static.
 */
using UnityEngine;
using System.Security.Cryptography;
using Newtonsoft.Json;

public sealed class FxGameUtils : FxUtils
{
    /// <summary>
    /// Created once during static initialisation; the private constructor keeps it the only
    /// instance.
    /// </summary>
    private static readonly FxGameUtils instance = new FxGameUtils();

    #region Constructors

    // Prevent instantiation
    private FxGameUtils()
    {

    }

    #endregion

    #region Instance

    public static FxGameUtils Instance
    {
        get { return instance; }
    }
    #endregion

    #region Global Fx

    public static void CharacterDizzy(FNode node)
    {
        DizzyStars stars = new DizzyStars(6);
        Main.instance.currentPage.AddChild(stars);
        // Divides 0.6 of a tile by the same 250 that is passed to Start; with tileSize 100 the
        // scale is 0.24.
        stars.scale = (Config.tileSize * 0.6f) / 250f;
        stars.Start(250f, 0.8f, 0.15f, true, node, new Vector2(0f, Config.tileSize * 0.4f));
    }

    public static void DeathImpact(GridTile tile, Vector2 dir)
    {
        // Rotates dir a quarter turn clockwise, so (1, 0) becomes (0, -1); the two paths below
        // then spray in opposite directions across the hit, each 100 times dir's length.
        dir = new Vector2(dir.y, -dir.x);
        Main.instance.currentPage.AddChild(new AttackPath(AttackPath.Line(tile, dir * 100f, true), 5,
            AttackMotionStreakType.BloodParticles, null, null, 1f, dir));
        Main.instance.currentPage.AddChild(new AttackPath(AttackPath.Line(tile, -dir * 100f, true), 5,
            AttackMotionStreakType.BloodParticles, null, null, 1f, -dir));
    }

    /// <summary>
    /// The sprite is added as given, so its position must already be in container's local space; it
    /// fades from its current alpha to zero and is then removed.
    /// </summary>
    public static void FlashOver(FSprite overSprite, FContainer container, float duration)
    {
        container.AddChild(overSprite);
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(overSprite, duration, goTweenConfig);
    }

    public static void HealWave(FNode node)
    {
        // Starts a blue wave of 0.4 tile at the node's global position, growing to 2.7 times over
        // 0.8 s in the current page.
        TileWave(Config.tileSize * 0.4f, 2f, 8f, 2f, node.LocalToGlobal(Vector2.zero), new Color(0.4f, 0.5f, 1f, 1f), Main.instance.currentPage, 0.8f, 2.7f);
    }

    public static FLabel LabelNote(FLabel label, bool animated = true)
    {
        // Clamps against the screen: the top limit sits 3 units above the top edge, and x stays
        // within the screen width.
        return LabelNote(label, Futile.screen.halfHeight + 3, -Futile.screen.halfWidth, Futile.screen.halfWidth, animated);
    }

    public static FLabel LabelNote(FLabel label, float limitY, float minX, float maxX, bool animated = true)
    {
        // The right edge is clamped before the left, so a label wider than maxX - minX ends with
        // its left edge at minX. E.g. width 100, maxX 160, x 150: the right edge is 200 > 160, so
        // x becomes 110.
        if (label.x + (label.textRect.width * 0.5f) > maxX)
        {
            label.x = maxX - (label.textRect.width * 0.5f);
        }

        if (label.x - (label.textRect.width * 0.5f) < minX)
        {
            label.x = minX + (label.textRect.width * 0.5f);
        }

        // The target is 40 units up; if that pushes the top past limitY, it is lowered to touch
        // limitY, but only when the top starts within the limit. E.g. height 40, limitY 163, y
        // 120: destY 160 has top 180 and the start top 140 fits, so destY becomes 143.
        float destY = label.y + 40f;
        if (destY + (label.textRect.height * 0.5f) > limitY)
        {
            if ((label.y) + (label.textRect.height * 0.5f) <= limitY)
            {
                destY = limitY - (label.textRect.height * 0.5f);
            }
        }

        // Three tweens run at once: a 2 s fade that removes the label, a 2.25 s rise and a 0.75 s
        // elastic pop from scale 0. Removal therefore happens before the rise finishes.
        if (animated)
        {
            GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
            goTweenConfig.setEaseType(GoEaseType.ExpoIn);
            Go.to(label, 2f, goTweenConfig);

            goTweenConfig = new GoTweenConfig().floatProp("y", destY, false);

            goTweenConfig.setEaseType(GoEaseType.ExpoOut);
            Go.to(label, 2.25f, goTweenConfig);

            label.scale = 0f;
            goTweenConfig = new GoTweenConfig().floatProp("scale", 1f, false);
            goTweenConfig.setEaseType(GoEaseType.ElasticOut);
            Go.to(label, 0.75f, goTweenConfig);
        }

        return label;
    }

    public static void OverFlash(FSprite sprite, Color color, FContainer container, float duration, float scaleFactor)
    {
        FSprite overSprite = new FSprite(sprite.element)
        {
            scaleX = sprite.scaleX * scaleFactor,
            scaleY = sprite.scaleY * scaleFactor
        };
        // Maps the source sprite's origin to global space and back into container's space, so the
        // copy overlays it even when the two sit in different containers.
        overSprite.SetPosition(container.GlobalToLocal(sprite.LocalToGlobal(Vector2.zero)));
        // Additive colouring brightens whatever lies beneath instead of covering it.
        overSprite.shader = FShader.AdditiveColor;
        overSprite.color = color;
        container.AddChild(overSprite);

        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(overSprite, duration, goTweenConfig);
    }

    public static void ShortBump(GridTile tile)
    {
        // A non-negative c uses the tile's own scale bump; otherwise the shared FxUtils bump is
        // used.
        if (tile.c >= 0)
        {
            tile.BumpScale(0.2f);
        }
        else
        {
            FxUtils.Bump(tile, 0.3f, 1.2f);
        }
    }

    public static FLabel TextNote(string text, Vector2 pos)
    {
        // Goes through the container overload, so the limits are ±999999999 and no screen clamping
        // applies, unlike the overload that also takes a colour.
        return TextNote(text, pos, Futile.white, Main.instance.currentPage);
    }

    public static FLabel TextNote(string text, Vector2 pos, Color color)
    {
        return TextNote(text, pos, color, Main.instance.currentPage, Futile.screen.halfHeight + 3, -Futile.screen.halfWidth, Futile.screen.halfWidth);
    }

    public static FLabel TextNote(string text, Vector2 pos, Color color, FContainer container)
    {
        return TextNote(text, pos, color, container, 999999999);
    }

    public static FLabel TextNote(string text, Vector2 pos, Color color, FContainer container, float limitY)
    {
        return TextNote(text, pos, color, container, limitY, -999999999, 999999999);
    }

    public static FLabel TextNote(string text, Vector2 pos, Color color, FContainer container, float limitY, float minX, float maxX)
    {
        // The label starts at pos in container's local space before LabelNote clamps and animates
        // it.
        FLabel label = new FLabel("gridfont96", text, Config.textParams)
        {
            x = pos.x,
            y = pos.y,
            color = color
        };
        container.AddChild(label);
        return LabelNote(label, limitY, minX, maxX, true);
    }

    public static void TileExplode(FNode node)
    {
        FxParticles.Dust(node.LocalToGlobal(Vector2.zero), 10, 10f, 1f);
    }

    public static void TileWave(float size, float bottomWidth, float width, float topWidth, Vector2 pos, Color color, FContainer container, float duration, float scale)
    {
        // Draws an octagon outline: a square of side size whose corners are cut at 0.7 of the half
        // size. Size 40 gives points at ±20 and ±14.
        FDrawingSprite sprite = new FDrawingSprite("Futile_White");
        sprite.SetLineThickness(width);
        sprite.SetLineColor(color);
        // Transparent borders feather the outer and inner edges of the line; the bottom fade
        // colour is also halved.
        sprite.PushTopBorder(topWidth, color.CloneWithNewAlpha(0f), true);
        sprite.PushBottomBorder(bottomWidth, color.CloneWithNewAlpha(0f) * 0.5f, true);
        float halfSize = size * 0.5f;
        float cornerCut = halfSize * 0.7f;
        sprite.MoveTo(-halfSize, cornerCut);
        sprite.LineTo(-cornerCut, halfSize);
        sprite.LineTo(cornerCut, halfSize);
        sprite.LineTo(halfSize, cornerCut);
        sprite.LineTo(halfSize, -cornerCut);
        sprite.LineTo(cornerCut, -halfSize);
        sprite.LineTo(-cornerCut, -halfSize);
        sprite.LineTo(-halfSize, -cornerCut);
        sprite.Loop();
        sprite.SetPosition(pos);
        container.AddChild(sprite);
        // Scale and alpha tween together, so the octagon grows while it fades and is removed at
        // the end.
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("scale", scale, false).floatProp("alpha", 0f, false).onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(sprite, duration, goTweenConfig);
    }
    #endregion
}
