/*
 * Keeps a stack of shown popups, each paired with a dimming veil at the same index in a parallel
 * list. The last entry is the top popup. Show adds both to the shared popups container, slides the
 * popup down from above and fades the veil in. Hiding removes both list entries, slides the popup
 * back up and fades the veil out, and each is removed from its container when its tween completes.
 */
using System.Collections.Generic;

public class PopupManager
{
    static readonly PopupManager instance = new PopupManager();

    protected List<Popup> _popups = new List<Popup>();
    protected List<Veil> _veils = new List<Veil>();

    public static PopupManager Instance
    {
        get { return instance; }
    }

    private PopupManager()
    {
    }

    /// <summary>
    /// Hides without running the close action. A popup that is not in the stack is ignored.
    /// </summary>
    public void HidePopup(Popup popup)
    {
        int idx = _popups.IndexOf(popup);

        if (idx >= 0)
        {
            HidePopup(idx, false);
        }
    }

    /// <summary>
    /// action controls whether actionClose runs. Only OutsideTap passes true.
    /// </summary>
    protected void HidePopup(int idx, bool action)
    {
        Popup popup = _popups[idx];
        Veil veil = _veils[idx];

        if (action && popup.actionClose != null)
        {
            popup.actionClose(popup);
        }

        popup.Bye();

        _popups.RemoveAt(idx);
        _veils.RemoveAt(idx);

        // Any running show tweens are stopped first so they do not compete with the hide tweens.
        Go.killAllTweensWithTarget(veil);
        Go.killAllTweensWithTarget(popup);

        GoTweenConfig goTweenConfig = new GoTweenConfig()
                .floatProp("y", Futile.screen.height * 1.5f, false)
                .onComplete(FxHelper.Instance.RemoveFromContainer);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(popup, 0.5f, goTweenConfig);

        GoTweenConfig veilTweenConfig = new GoTweenConfig()
                .floatProp("alpha", 0.0f, false)
                .onComplete(FxHelper.Instance.RemoveFromContainer);
        veilTweenConfig.setEaseType(GoEaseType.Linear);
        Go.to(veil, 0.5f, veilTweenConfig);
    }

    /// <summary>
    /// Expects at least one popup. With none, the index is -1 and the list indexer throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void HideTopPopup()
    {
        HidePopup(_popups.Count - 1, false);
    }

    public bool IsAPopupDisplayed()
    {
        return (_popups.Count > 0);
    }

    public void OutsideTap(Veil veil)
    {
        int idx = _veils.IndexOf(veil);

        if (idx >= 0 && _popups[idx].outsideTapCancel)
        {
            HidePopup(idx, true);
        }
    }

    /// <summary>
    /// A veil is created even when withVeil is false, only hidden, so the two lists stay
    /// index-aligned.
    /// </summary>
    public void Show(Popup popup, bool withVeil = true)
    {
        Veil veil = new Veil(0.5f);
        Main.instance.popupsContainer.AddChild(veil);
        _veils.Add(veil);
        veil.isVisible = withVeil;

        Main.instance.popupsContainer.AddChild(popup);
        _popups.Add(popup);
        veil.alpha = 0.0f;
        // The popup starts 1.5 screen heights up and tweens to y = 0 over 0.5 s.
        popup.y = Futile.screen.height * 1.5f;

        GoTweenConfig goTweenConfig = new GoTweenConfig()
                .floatProp("y", 0.0f, false);
        goTweenConfig.setEaseType(GoEaseType.ExpoOut);
        Go.to(popup, 0.5f, goTweenConfig);

        GoTweenConfig veilTweenConfig = new GoTweenConfig()
                .floatProp("alpha", 1.0f, false);
        veilTweenConfig.setEaseType(GoEaseType.Linear);
        Go.to(veil, 0.5f, veilTweenConfig);
    }

    public void ShowInfo(string title, string text)
    {
        Show(new Popup(title, text, "OK", null, null, null, null), true);
    }

    public Popup TopPopup()
    {
        if (_popups.Count > 0)
        {
            return _popups[_popups.Count - 1];
        }

        return null;
    }
}
