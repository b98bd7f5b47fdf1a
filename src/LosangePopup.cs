/*
 * Builds a square popup whose size is set by its diagonal. It centers an optional grey pseudo-HTML
 * text, stacks top buttons above it and bottom buttons below it, and can blink a "Best score!"
 * label. The constructor stores its inputs, CreateView adds the children at scale 0.65, and
 * UpdateLayout then positions them. Setting diagonalSize runs the layout again. While a best label
 * exists and the popup is on stage, HandleUpdate runs every frame through Futile's update signal.
 */
using System.Collections.Generic;
using UnityEngine;

public class LosangePopup : FSizedContainer
{
	/// <summary>
	/// This is the total vertical span of the buttons as a fraction of the diagonal, split equally
	/// above and below the center.
	/// </summary>
	protected static float buttonsHeightDiagonalRatio = 0.7f;
    /// <summary>
    /// This is the maximum width of the centered text as a fraction of the diagonal.
    /// </summary>
    protected static float centerTextWidthDiagonalRatio = 0.7f;

    protected FLabel _best;

    protected List<FNode> _bottomButtons;

    protected float _diagonalSize;

    protected FPseudoHtmlText _html;

    protected string _htmlText;

    protected List<FNode> _topButtons;
    protected List<FNode> _ResurrectionBtn;
    protected List<FButton> _Btton;

    public LosangePopup(float diagonalSize, string htmlText, List<FNode> topButtons, List<FNode> bottomButtons, List<FNode> ResurrectionBtn
        ,List<FButton> buttons
    , bool bestScore = false)
    {
        _diagonalSize = diagonalSize;
        _htmlText = htmlText;
        _topButtons = topButtons;
        _bottomButtons = bottomButtons;
        _ResurrectionBtn = ResurrectionBtn;

        _Btton = buttons;

        if (bestScore)
        {
            _best = new FLabel("trajan", "Best score!");
            _best.color = new Color(1f, 0.95f, 0.95f);
        }

        CreateView();
        UpdateLayout();
    }

    protected void CreateView()
    {
        if (_htmlText != null)
        {
            // The text is wrapped in a grey style at three-quarter scale, and its line breaks
            // depend on the diagonal.
            _html = new FPseudoHtmlText("trajan", "<style text-color='#AAAAAA' text-scale='0.75'>" + _htmlText + "</style>", Config.pseudoHtmlTextParams, null, centerTextWidthDiagonalRatio * _diagonalSize, PseudoHtmlTextAlign.center);
            AddChild(_html);
        }

        if (_best != null)
        {
            AddChild(_best);
            // The label starts invisible, and HandleUpdate fades it in after the first second.
            _best.alpha = 0;
        }

        if (_topButtons != null)
        {
            foreach (FNode button in _topButtons)
            {
                button.scale = 0.65f;
                AddChild(button);
            }
        }

        if (_bottomButtons != null)
        {
            foreach (FNode button in _bottomButtons)
            {
                button.scale = 0.65f;
                AddChild(button);
            }
        }

        if(_ResurrectionBtn!= null)
        {
            foreach (FNode button in _ResurrectionBtn)
            {
                button.scale = 0.65f;
                AddChild(button);
            }
        }

    }
    private float countDownFade = 1.0f;

    public override void HandleAddedToStage()
    {
        if (_best != null)
        {
            Futile.instance.SignalUpdate += HandleUpdate;
        }
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        // Removing a handler that was never added leaves a C# event unchanged, so this is done
        // even when there is no label.
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

    protected void HandleUpdate()
    {
        // The label alternates by checking its current alpha. One second after showing it fades
        // in, 0.8 s later it fades out, and 2 s after that it fades in again.
        countDownFade -= Time.deltaTime;
        if (countDownFade < 0.0f)
        {
            if (_best.alpha <= 0.0f)
            {
                countDownFade = 0.8f;
                FxUtils.FadeIn(_best, 0.35f);
            }
            else
            {
                countDownFade = 2.0f;
                FxUtils.FadeOut(_best, 0.35f);
            }
        }
    }


    protected void UpdateLayout()
    {
        _width = _diagonalSize;
        _height = _diagonalSize;
        float iy;
        float interY;

        float yTextHeight = 0;
        float yTopButtonsMaxHeight = _diagonalSize * buttonsHeightDiagonalRatio * 0.5f;
        float yBottomButtonsMaxHeight = -_diagonalSize * buttonsHeightDiagonalRatio * 0.5f;
        float yBottomButtonsMinHeight = 0;
        // Take a diagonal of 400. Top buttons fill from yTextHeight up to 140, and bottom buttons
        // fill from -140 up to yBottomButtonsMinHeight. A text 100 high moves those inner edges to
        // 10 and -10.
        if (_htmlText != null)
        {

            _html.SetMaxWidth(centerTextWidthDiagonalRatio * _diagonalSize);
            _html.Layout();


            if (_topButtons != null)
            {
                yTextHeight = _html.height * 0.1f;
            }
            if (_bottomButtons != null)
            {
                yBottomButtonsMinHeight =
 - _html.height * 0.1f;
            }
        }
        else if (_topButtons != null)
        {
            // With no text, a lone group of top buttons takes the full span from -140 to 140. When
            // both groups are present, each keeps its half.
            if (_bottomButtons == null)
            {
                yTextHeight = yBottomButtonsMaxHeight;
            }
        }
        else if (_bottomButtons != null)
        {
            yBottomButtonsMinHeight = yTopButtonsMaxHeight;
        }

        if (_topButtons != null)
        {
            // Two top buttons between 10 and 140 give an interY of about 43.3, so they sit at
            // about 53.3 and 96.7 and each is sized to interY. The cast in the foreach requires
            // every entry to be an FSliceButton.
            interY = (yTopButtonsMaxHeight - yTextHeight) / (_topButtons.Count + 1);
            iy = yTextHeight + interY; //single button is on the exact middle

            foreach (FSliceButton button in _topButtons)
            {
                button.y = iy;
                button.SetSizeOrScale(button.width, interY);
                iy += interY;
            }
        }

        if (_bottomButtons != null)
        {
            interY = (yBottomButtonsMinHeight - yBottomButtonsMaxHeight) / (_bottomButtons.Count + 1);
            iy = yBottomButtonsMaxHeight + interY; //single button is on the exact middle

            foreach (FSliceButton button in _bottomButtons)
            {
                button.y = iy;
                button.SetSizeOrScale(button.width, interY);
                iy += interY;
            }
        }

        if (_best != null)
        {
            // The label is placed above the text's center by half the text height, plus half the
            // label height, plus 5. This uses _html, so it needs text to have been given.
            _best.y = _html.y + _html.height * _html.scaleY * 0.5f + _best.textRect.height * _best.scaleY * 0.5f + 5;
        }
    }

    public float diagonalSize
    {
        set
        {
            if (value != _diagonalSize)
            {
                _diagonalSize = value;
                UpdateLayout();
            }
        }
    }
}
