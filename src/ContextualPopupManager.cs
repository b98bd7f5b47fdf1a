/*
 * Shows one contextual speech-bubble popup at a time over a dimming veil, through a single shared
 * instance. Show hides any current popup, builds centered pseudo-HTML content, configures the
 * shared FSpeechBubbleManager and pops the bubble. Tapping the veil or resizing the screen calls
 * Hide, which removes the veil, fades the bubble and drops the resize subscription that Show
 * added.
 */
using UnityEngine;
using System.Collections.Generic;

public class ContextualPopupManager {
    private static readonly ContextualPopupManager instance = new ContextualPopupManager();
    public static Color bgColor = new Color(0.2745098f, 0.3137255f, 0.2745098f);

    private ContextualPopupManager() {
        // The _veil field initializer has already run at this point, so the veil exists when its
        // tap handler is wired.
        _veil.tappedAction = HandleTap;
    }

    public static ContextualPopupManager Instance {
        get {
            return instance;
        }
    }

    protected void HandleResize(bool wasOrientationChange) {
        Hide();
    }

    protected void HandleTap(Veil veil) {
        Hide();
    }

    protected FSpeechBubble _bubble;
    protected Veil _veil = new Veil(0.7f);

    public bool Hide() {
        if (_bubble != null) {
            _veil.RemoveFromContainer();
            FSpeechBubbleManager.TransitionFadeOut(_bubble, 0);
            _bubble = null;
            Futile.screen.SignalResize -= HandleResize;
            return true;
        }
        return false;
    }

    public bool HideIfMinimumDisplayDuration() {
        // Hides only when the veil reports tap activation; otherwise nothing changes, and the
        // result only says whether a bubble is still displayed.
        if (_veil.TapActivated()) {
            return Hide();
        } else {
            return _bubble != null;
        }
    }

    public bool IsABubbleDisplayed() {
        return _bubble != null;
    }

    public void Show(string html,
                     float width,
                     Vector2 pos,
                     object actionsDelegate,
                     FNode followedNode = null,
                     bool showArrow = true,
                     float pointerMargin = 30,
                     List<FSizedContainer> containers = null,
                     float holeWidth = 0,
                     float holeHeight = 0,
                     float forceShowDuration = 1
    ) {
        // Hiding first keeps a single bubble and a single resize subscription, since Show
        // subscribes again at its end.
        Hide();

        _veil.ForceActivateTapOutside(forceShowDuration);

        // limit the width and always center the content
        if (width > Futile.screen.width * .7f) {
            width = Futile.screen.width * .7f;
        }
        FPseudoHtmlText content = new FPseudoHtmlText("Newfonts", html, Config.pseudoHtmlTextParams, containers, width, PseudoHtmlTextAlign.center, 1, actionsDelegate);

        // These defaults are set on the shared manager and stay set after this call.
        FSpeechBubbleManager.Instance.defaultContainer = Main.instance.popupsContainer;
        FSpeechBubbleManager.Instance.defaultBackgroundColor = bgColor;
        FSpeechBubbleManager.Instance.defaultStyleBorderAction = StyleBorder;
        FSpeechBubbleManager.Instance.defaultContentMarginX = 10;
        FSpeechBubbleManager.Instance.defaultContentMarginY = 10;

        FSpeechBubbleManager.Instance.defaultContainer.AddChild(_veil);
        _bubble = FSpeechBubbleManager.Instance.Show(content, pos, pointerMargin);

        _bubble.shadow.x = 2;
        _bubble.shadow.y = -2;
        _bubble.shadow.alpha = .5f;

        if (!showArrow) {
            _bubble.SetSizeAndPointer(_bubble.width, _bubble.height, Vector2.zero, 0f);
        }

        FSpeechBubbleManager.TransitionPop(_bubble);

        // With a followed node, the bubble is moved into a new container that tracks the node, and
        // a hole sprite is placed at pos in that same container and handed to the veil.
        if (followedNode != null) {
            FContainer followContainer = new FContainer();
            _bubble.container.AddChild(followContainer);
            followContainer.AddChild(_bubble);
            _bubble.nodeFollower = new FNodeFollower(followContainer, followedNode);

            FSprite holeSprite;
            // Equal hole sizes, including the default 0 and 0, use the circle sprite; differing
            // sizes use a white rectangle.
            if (holeWidth != holeHeight) {
                holeSprite = new FSprite("Atlases/menus0_White");
            } else {
                holeSprite = new FSprite("holecircle");
            }
            holeSprite.SetPosition(pos);
            followContainer.AddChild(holeSprite);
            // Default size: 30 × 2 × 1.5 = 90 units across; a nonzero holeWidth or holeHeight then
            // replaces the scale on that axis alone.
            holeSprite.scale = pointerMargin * 2 * 1.5f / holeSprite.textureRect.width;
            if (holeWidth != 0) {
                holeSprite.scaleX = holeWidth / holeSprite.textureRect.width;
            }
            if (holeHeight != 0) {
                holeSprite.scaleY = holeHeight / holeSprite.textureRect.height;
            }

            _veil.SetHole(holeSprite);
        } else {
            _veil.SetHole(null);
        }

        Futile.screen.SignalResize += HandleResize;
    }

    protected void StyleBorder(FDrawingSprite draw) {
        draw.SetLineJointStyle(FTDrawingJointStyle.BEVEL);

        draw.SetLineThickness(2);
        draw.SetLineColor(new Color(0.1f, 0.1f, 0, 1f));

        draw.PushBottomBorder(2, new Color(0, 0, 0, 0), false);
        draw.PushBottomBorder(1, new Color(0.1f, 0.1f, 0.1f, 1f), false);
    }
}
