/*
 * Shows one temporary speech bubble of rich text at the top centre of the screen. The bubble is
 * hidden after a set duration, on screen resize or on an explicit Hide call. Show always calls
 * Hide first, so the bubble, its hide callback and its timer never belong to two bubbles at once.
 */
using UnityEngine;

public class QuickPopupManager
{
    public static Color bgColor = new Color(0.4f, 0.35f, 0.35f);

    static readonly QuickPopupManager instance = new QuickPopupManager();

    protected FSpeechBubble _bubble;
    protected FDelayedCallback _delayedCallback;
    protected System.Action<FSpeechBubble> _hideAction;

    public static QuickPopupManager Instance
    {
        get { return instance; }
    }

    private QuickPopupManager()
    {
    }

    protected void HandleResize(bool wasOrientationChange)
    {
        Hide();
    }

    /// <summary>
    /// Does nothing if no bubble or timer is pending. The hide callback is cleared after it runs,
    /// so it fires at most once per bubble. The timer is stopped so it will not call Hide again
    /// later.
    /// </summary>
    public void Hide()
    {
        if (_bubble != null)
        {
            FSpeechBubbleManager.TransitionFadeOut(_bubble, 0.0f);

            Futile.screen.SignalResize -= HandleResize;

            if (_hideAction != null)
            {
                _hideAction(_bubble);
                _hideAction = null;
            }

            _bubble = null;
        }

        if (_delayedCallback != null)
        {
            Futile.instance.StopDelayedCall(_delayedCallback);
            _delayedCallback = null;
        }
    }

    public bool IsABubbleDisplayed()
    {
        return (_bubble != null);
    }

    public void Show(string html, float width, float duration, System.Action<FSpeechBubble> hideAction = null, object actionsDelegate = null)
    {
        Hide();

        _hideAction = hideAction;

        // Width is capped at 70% of the screen width. For example, 600 on a 640-wide screen
        // becomes 448.
        if (width > Futile.screen.width * 0.7f)
        {
            width = Futile.screen.width * 0.7f;
        }

        FPseudoHtmlText fText = new FPseudoHtmlText("helvetica48", html, Config.pseudoHtmlTextParams, width, PseudoHtmlTextAlign.center, 1.0f, actionsDelegate);

        FSpeechBubbleManager.Instance.defaultContainer = Main.instance.popupsContainer;
        FSpeechBubbleManager.Instance.defaultBackgroundColor = bgColor;
        FSpeechBubbleManager.Instance.defaultStyleBorderAction = StyleBorder;
        FSpeechBubbleManager.Instance.defaultContentMarginY = 6.0f;

        // Anchored at x = 0 and half the screen height, with a 15-unit downward offset.
        Vector2 pos = new Vector2(0.0f, Futile.screen.halfHeight);
        float yOffset = -15.0f;
        _bubble = FSpeechBubbleManager.Instance.Show(fText, pos, yOffset);
        
        _bubble.SetSizeAndPointer(_bubble.width, _bubble.height, Vector2.zero, 0.0f);

        _bubble.shadow.x = 2.0f;
        _bubble.shadow.y = -2.0f;
        _bubble.shadow.alpha = 0.2f;
        _bubble.alpha = 0.66f;

        FSpeechBubbleManager.TransitionPop(_bubble);

        // Hide removes this handler, so each Show adds it only once. The delayed call runs Hide
        // after duration seconds.
        Futile.screen.SignalResize += HandleResize;
        _delayedCallback = Futile.instance.StartDelayedCallback(Hide, duration);
    }

    protected void StyleBorder(FDrawingSprite draw)
    {
        draw.SetLineJointStyle(FTDrawingJointStyle.BEVEL);
        draw.SetLineThickness(0.75f);
        draw.SetLineColor(new Color(0.95f, 0.6f, 0f, 1f));
        draw.PushTopBorder(1.2f, new Color(0.5f, 0.5f, 0f, 0f), true);
        draw.PushBottomBorder(1.2f, new Color(0f, 0f, 0f, 0f), true);
    }
}
