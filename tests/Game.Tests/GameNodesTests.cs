// The game's own Futile nodes (gaps.md §7a) through the game's classes that use them: a popup laid
// out when shown and again after a resize, contextual speech bubbles sized to their text, placed
// at and following their node, and Main's pool of match sprites.
namespace Game.Tests;

using System;
using UnityEngine;
using Xunit;

using Assert = Xunit.Assert;

public class GameNodesTests : IDisposable
{
    public GameNodesTests()
    {
        EngineLoop.Reset();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
    }

    // Futile on a 720x1280 screen (360x640 points, origin at the centre), and the game's Main with
    // its popups container on the stage and the atlases and fonts, as Main.Start leaves them;
    // Main itself stays disabled, so no page starts.
    private static Main StartMain()
    {
        Screen.SetResolution(720, 1280, false);
        GameObject obj = new GameObject("obj");
        Futile futile = obj.AddComponent<Futile>();
        Main main = obj.AddComponent<Main>();
        main.enabled = false;
        FutileParams fparams = new FutileParams(true, true, true, true);
        fparams.AddResolutionLevel(4096f, 2f, 1f, string.Empty);
        fparams.origin = new Vector2(0.5f, 0.5f);
        futile.Init(fparams);
        Go.duplicatePropertyRule = GoDuplicatePropertyRuleType.RemoveRunningProperty;
        Futile.atlasManager.LoadAtlas("Atlases/TilesBgs");
        Futile.atlasManager.LoadAtlas("Atlases/menus0");
        Futile.atlasManager.LoadFont("Atlases/menus0_helvetica48", "Atlases/menus0_helvetica48", "Atlases/helvetica48", 0f, 0f);
        Futile.atlasManager.LoadFont("Newfonts", "Newfonts", "Atlases/Newfonts", 0f, 0f);
        Main.instance = main;
        main.popupsContainer = new FContainer();
        Futile.stage.AddChild(main.popupsContainer);
        return main;
    }

    private static FSpeechBubble FindBubble(FContainer container)
    {
        for (int i = 0; i < container.GetChildCount(); i++)
        {
            FNode child = container.GetChildAt(i);
            FSpeechBubble bubble = child as FSpeechBubble ?? (child is FContainer ? FindBubble((FContainer)child) : null);
            if (bubble != null)
            {
                return bubble;
            }
        }
        return null;
    }

    [Fact]
    public void PopupIsLaidOutWhenShownAndAgainAtTheUpdateAfterAResize()
    {
        Main main = StartMain();
        Popup popup = new Popup("Retreat?", "Exiting when there are still monsters will cost you half of your life.", "no", "yes", null, null, null);
        Assert.Equal(0, popup.pseudoHtmlText.charCount);

        PopupManager.Instance.Show(popup, true);
        // Portrait: the width is the screen's less the margin.
        Assert.Equal(350f, popup.width, 3);
        Assert.InRange(popup.pseudoHtmlText.width, 1f, 350f - 2 * Popup.contentMargin);

        // The resize is seen at the next update, which lays the popup out again.
        Screen.SetResolution(1280, 720, false);
        Assert.Equal(350f, popup.width, 3);
        EngineLoop.Step();
        // Landscape: the height is the screen's less the margin, the width follows the ratio.
        float ratio = 0.75f + (640f / 360f - 0.75f) * 0.2f;
        Assert.Equal(350f * ratio, popup.width, 3);
        Assert.InRange(popup.pseudoHtmlText.width, 1f, 350f * ratio - 2 * Popup.contentMargin);
    }

    [Fact]
    public void BubbleIsSizedToItsTextCutToTheWidthAndFollowsItsNode()
    {
        Main main = StartMain();
        FSprite node = new FSprite("holecircle") { x = -50f, y = -100f };
        Futile.stage.AddChild(node);

        // A tutorial's text: a title and a line with no space, wider than the bubble's 70% of
        // the screen.
        ContextualPopupManager.Instance.Show("<style text-scale='1.25'>晚上</style><br/><p>太阳已经落山，这时候敌人不会攻击，可以尽量合并出最好的卡牌来应对白天的攻击！</p>",
            300, node.LocalToGlobal(Vector2.zero), null, node);
        EngineLoop.Run(0.5f);

        FSpeechBubble bubble = FindBubble(main.popupsContainer);
        FPseudoHtmlText text = (FPseudoHtmlText)bubble.GetChildAt(bubble.GetChildCount() - 1);
        Assert.InRange(text.width, 200f, 360f * 0.7f);
        Assert.Equal(4, text.GetChildCount());
        Assert.Equal(text.width + 20f, bubble.width, 3);
        Assert.Equal(text.height + 20f, bubble.height, 3);
        Assert.Equal(1f, bubble.scale, 3);
        // Above the node: pointer (10) and pointer margin (30) between them.
        Vector2 center = bubble.LocalToGlobal(Vector2.zero);
        Assert.Equal(-50f, center.x, 3);
        Assert.Equal(-100f + 40f + bubble.height * 0.5f, center.y, 3);

        node.x += 20f;
        node.y += 10f;
        EngineLoop.Step();
        Vector2 moved = bubble.LocalToGlobal(Vector2.zero);
        Assert.Equal(center.x + 20f, moved.x, 3);
        Assert.Equal(center.y + 10f, moved.y, 3);

        // Hidden with the veil: the bubble leaves at once.
        Assert.True(ContextualPopupManager.Instance.Hide());
        Assert.False(bubble.isOnStage);
    }

    [Fact]
    public void BubbleGoesBelowANodeNearTheTopAndStaysOnTheScreen()
    {
        Main main = StartMain();
        FSprite node = new FSprite("holecircle") { x = 170f, y = 300f };
        Futile.stage.AddChild(node);

        ContextualPopupManager.Instance.Show("<style text-scale='1.25'>Top</style><br/>Near the corner", 300, node.LocalToGlobal(Vector2.zero), null);
        EngineLoop.Run(0.5f);

        FSpeechBubble bubble = FindBubble(main.popupsContainer);
        Vector2 center = bubble.LocalToGlobal(Vector2.zero);
        Assert.Equal(300f - 40f - bubble.height * 0.5f, center.y, 3);
        Assert.Equal(180f - bubble.width * 0.5f, center.x, 3);
    }

    [Fact]
    public void MatchSpritesComeFromMainsPoolAndGoBackToIt()
    {
        Main main = StartMain();
        FMatchSprite sprite = main.matchSpritePool.Acquire();
        sprite.SetElementByName("grid_bg_day");
        sprite.Release();

        Assert.Same(sprite, main.matchSpritePool.Acquire());
        Assert.NotSame(sprite, main.matchSpritePool.Acquire());
    }
}
