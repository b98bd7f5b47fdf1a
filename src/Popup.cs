/*
 * A modal dialog made of a sliced background, an optional title, a rich-text body and one button
 * for each non-null label, with at most two through these constructors, laid out in a centred row.
 * Constructors store labels and callbacks as ButtonData, build the child nodes and request a
 * layout. Layout calls Update, which sizes the popup from the screen and stacks the content
 * downward from zero before centring it. A button release runs its callback and asks PopupManager
 * to hide the popup, and Bye blocks later taps. While the popup is on stage, screen resizes
 * trigger a new layout.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

public class Popup : FLayoutContainer
{
    public static float buttonsMargin = 5.0f;
    public static float contentMargin = 20.0f;
    public static float margin = 10.0f;
    public static float textMargin = 5.0f;
    public static float titleMargin = 10.0f;

    protected Action<Popup> _actionClose;
    protected FSliceButton _bg;
    protected FContainer _content;
    protected bool _exiting = false;                                        // Do not detect another tap
    /// <summary>
    /// Index-aligned with _smallButtonsData: AddNodes builds button i from data i, and
    /// HandleSmallButtonRelease relies on this to find the callback.
    /// </summary>
    protected List<FSliceButton> _fButtons = new List<FSliceButton>();
    protected string _fontFile;                                             // determines FPseudoHtmlText font size, depending of bg
    protected FPseudoHtmlText _fText;
    protected FLabel _fTitle;
    protected List<FSizedContainer> _listContainers;                        // To make complex FPseudoHtmlText with images and others FSizedContainer
    protected List<ButtonData> _smallButtonsData = new List<ButtonData>();
    protected string _text;
    protected object _textActionTarget;
    protected string _title;
    public bool outsideTapCancel;                                           // Hide popup on outside tap
    public object userData;                                                 // Developer custom data accessed on action callbacks

    /// <summary>
    /// Builds only the background. The text, title and button nodes are created later by Init,
    /// which stores the content and calls AddNodes.
    /// </summary>
    protected Popup(string label0, string label1, Action<Popup> action0, Action<Popup> action1, Action<Popup> actionClose)
    {
        outsideTapCancel = true;

        // A null label means no button. A label with a null action still gets a button, and that
        // button only closes the popup.
        if (label0 != null)
        {
            _smallButtonsData.Add(new ButtonData(label0, action0));
        }

        if (label1 != null)
        {
            _smallButtonsData.Add(new ButtonData(label1, action1));
        }

        _actionClose = actionClose;

        AddBg();

        SetNeedLayout(false);
    }

    public Popup(string title, string text, string label0, string label1, Action<Popup> action0, Action<Popup> action1, Action<Popup> actionClose) : this(title, text, null, label0, label1, action0, action1, actionClose)
    {
    }

    public Popup(string title, string text, List<FSizedContainer> listContainers, string label0, string label1, Action<Popup> action0, Action<Popup> action1, Action<Popup> actionClose) : this(title, text, null, listContainers, label0, label1, action0, action1, actionClose)
    {
    }

    /// <summary>
    /// All values that AddNodes reads (target, containers, button data) are stored before it runs.
    /// Title and text are read later by Update.
    /// </summary>
    public Popup(string title, string text, object textActionTarget, List<FSizedContainer> listContainers, string label0, string label1, Action<Popup> action0, Action<Popup> action1, Action<Popup> actionClose)
    {
        outsideTapCancel = true;

        _title = title;
        _text = text;
        _textActionTarget = textActionTarget;
        _listContainers = listContainers;

        if (label0 != null)
        {
            _smallButtonsData.Add(new ButtonData(label0, action0));
        }

        if (label1 != null)
        {
            _smallButtonsData.Add(new ButtonData(label1, action1));
        }

        _actionClose = actionClose;

        AddNodes();

        SetNeedLayout(false);
    }

    public Action<Popup> actionClose { get { return _actionClose; } }
    public FPseudoHtmlText pseudoHtmlText { get { return _fText; } }

    /// <summary>
    /// Creates the background only once, so the protected constructor and AddNodes can both call
    /// it.
    /// </summary>
    protected virtual void AddBg()
    {
        if (_bg == null)
        {
            _bg = new FSliceButton(64, 64, "grid_bg_day", "grid_bg_day", Color.white, Color.white);
            AddChild(_bg);
        }
    }

    protected void AddNodes()
    {
        AddBg();

        // The font name is the background atlas name plus a fixed suffix, so the font comes from
        // whichever atlas the background sprite uses.
        _fontFile = _bg.sprite.element.atlas.name + "_helvetica48";

        _content = new FLayoutContainer();
        AddChild(_content);

        // Title and text start empty and are filled in by Update at layout time.
        _fText = new FPseudoHtmlText(_fontFile, string.Empty, Config.pseudoHtmlTextParams, _listContainers, 0.0f, PseudoHtmlTextAlign.center, 1.0f, _textActionTarget);
        _content.AddChild(_fText);

        _fTitle = new FLabel(_fontFile, string.Empty, Config.textParams);
        _content.AddChild(_fTitle);

        foreach (var bd in _smallButtonsData)
        {
            var button = new FSliceButton(64, 64, "grid_bg_day", "grid_bg_night", Color.white, Color.white);

            button.AddLabelA(_fontFile, bd.label, Config.paperButtonsTextParams, 1.0f, 0.0f, Color.white);
            // The button is first sized to its label plus 40 units in each dimension.
            button.SetSizeOrScale(button.labelA.textRect.width + 40.0f, button.labelA.textRect.height + 40.0f);
            button.SignalRelease += HandleSmallButtonRelease;
            // It is then scaled so every button is 80 units wide on screen, and the label gets the
            // inverse scale so its text keeps its size. For example, a 200-wide button gets scale
            // 0.4 and its label gets scale 2.5.
            button.scale = 80.0f / button.width;
            button.labelA.scale = 1.0f / button.scale;

            // If the label is wider than the button minus 30 units, it is shrunk to fit. For
            // example, a 160-wide label at scale 2.5 is 400, which is more than 170, so its scale
            // becomes 170 / 160 ≈ 1.06.
            if (button.labelA.textRect.width * button.labelA.scale > button.width - 30.0f)
            {
                button.labelA.scale = (button.width - 30.0f) / button.labelA.textRect.width;
            }

            _content.AddChild(button);
            _fButtons.Add(button);
        }
    }

    /// <summary>
    /// Marks the popup as leaving, so later button taps are ignored. PopupManager calls this before
    /// tweening the popup away.
    /// </summary>
    public void Bye()
    {
        _exiting = true;
    }

    /// <summary>
    /// The width-to-height ratio is moved 20% of the way from the texture's 0.75 toward the
    /// screen's ratio. The popup then fills the limiting axis minus margin. Example: on a 480×320
    /// screen the screen ratio is 1.5 and the ratio is 0.9. Since 0.75 &lt; 1.5, height = 310 and
    /// width = 279.
    /// </summary>
    protected virtual void ComputeSize()
    {
        float textureRatio = 0.75f;                 // Texture png width / height is 0.75
        float screenRatio = Futile.screen.width / Futile.screen.height;
        float ratio = textureRatio + (screenRatio - textureRatio) * 0.2f;
        if (textureRatio > screenRatio)
        {
            this._width = Futile.screen.width - margin;
            this._height = this._width / ratio;
        }
        else
        {
            this._height = Futile.screen.height - margin;
            this._width = this._height * ratio;
        }
    }

    /// <summary>
    /// The resize subscription is paired with the unsubscribe in HandleRemovedFromStage, so a
    /// removed popup no longer re-lays itself out.
    /// </summary>
    public override void HandleAddedToStage()
    {
        Futile.screen.SignalResize += HandleResize;

        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.screen.SignalResize -= HandleResize;

        base.HandleRemovedFromStage();
    }

    protected void HandleResize(bool wasOrientationChange)
    {
        SetNeedLayout(false);
    }

    /// <summary>
    /// Finds the tapped button's index to get its ButtonData and runs that action with this popup.
    /// It then hides the popup even if the button was not found. A tap after Bye does nothing.
    /// </summary>
    protected void HandleSmallButtonRelease(FSliceButton button)
    {
        if (!_exiting)
        {
            int idx = _fButtons.IndexOf(button);

            if (idx >= 0)
            {
                var bd = _smallButtonsData[idx];

                if (bd.action != null)
                {
                    bd.action(this);
                }
            }

            Hide();
        }
    }

    /// <summary>
    /// Subclasses may override this. The default removes the popup through PopupManager, which also
    /// calls Bye.
    /// </summary>
    protected virtual void Hide()
    {
        PopupManager.Instance.HidePopup(this);
    }

    /// <summary>
    /// Second-stage setup for popups built with the protected constructor.
    /// </summary>
    protected void Init(string title, string text, List<FSizedContainer> listContainers)
    {
        _title = title;
        _text = text;
        _listContainers = listContainers;

        AddNodes();
    }

    #region FLayoutContainer override

    /// <summary>
    /// Reports whether this pass changed the popup size by comparing width and height before and
    /// after Update.
    /// </summary>
    public override bool Layout()
    {
        base.Layout();

        float originalWidth = _width;
        float originalHeight = _height;

        Update();

        bool layoutChanged = (_width != originalWidth || _height != originalHeight);

        return layoutChanged;
    }

    #endregion

    /// <summary>
    /// Buttons already in the requested state are left untouched. Disabled buttons are dimmed to
    /// 20% alpha, over 0.15 s when animated.
    /// </summary>
    protected void ShowButtons(bool b, bool animated = true)
    {
        float targetAlpha = (b ? 1.0f : 0.2f);

        foreach (var button in _fButtons)
        {
            if (button.isEnabled != b)
            {
                if (animated)
                {
                    FxUtils.FadeTo(button, targetAlpha, 0.15f, false);
                }
                else
                {
                    button.alpha = targetAlpha;
                }

                button.isEnabled = b;
            }
        }
    }

    /// <summary>
    /// yOffset is a cursor that starts at 0 and moves downward. Each item is centred half its
    /// height below the cursor, and the cursor then moves past the item's bottom edge plus a
    /// margin. Positions are rounded to whole units.
    /// </summary>
    protected void Update()
    {
        ComputeSize();

        _bg.width = _width;
        _bg.height = _height;

        // Layout container content
        float yOffset = 0.0f;

        // A null or empty title is skipped, so the text starts at the top with no title margin.
        if (_title != null && _title.Length > 0)
        {
            _fTitle.text = _title;
            yOffset = yOffset - _fTitle.textRect.height * 0.5f;
            _fTitle.y = (float)Math.Round(yOffset);
            yOffset = yOffset - _fTitle.textRect.height * 0.5f - titleMargin;
        }

        // The text wraps at the popup width less 20 units on each side.
        _fText.SetMaxWidth(_width - contentMargin * 2.0f);
        _fText.SetText(_text);

        yOffset = yOffset - _fText.height * _fText.scaleY * 0.5f;
        _fText.y = (float)Math.Round(yOffset);
        yOffset = yOffset - _fText.height * _fText.scaleY * 0.5f - textMargin;

        if (_fButtons.Count > 0)
        {
            var firstButton = _fButtons[0];

            yOffset = yOffset - firstButton.height * firstButton.scaleY * 0.5f;

            // Every button is 80 units wide after AddNodes, so the first button's size stands for
            // all of them. Example: two buttons with a margin of 5 give a row of 165, with centres
            // near -42.5 and +42.5.
            float rowWidth = _fButtons.Count * firstButton.width * firstButton.scaleX + buttonsMargin * (_fButtons.Count - 1);
            int i = 0;
            float y = (float)Math.Round(yOffset);

            foreach (var button in _fButtons)
            {
                button.y = y;
                button.x = (float)Math.Round(-rowWidth * 0.5f + button.width * button.scaleX * 0.5f + (button.width * button.scaleX + buttonsMargin) * i);
                ++i;
            }

            yOffset = yOffset - firstButton.height * firstButton.scaleY * 0.5f;
        }

        // yOffset now equals minus the column's total height. Raising the content by half of that
        // centres the column: a 200-high column gets y = 100 and spans +100 to -100.
        _content.y = (float)Math.Round((-yOffset) * 0.5f);
    }
}
