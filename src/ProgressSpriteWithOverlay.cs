/*
 * A fixed-size container with one overlay label pinned to a corner chosen at construction. Setting
 * the text requests a layout. Layout places the label inside the left or right edge with XMARGIN
 * padding, using its scaled text size. For any alignment other than the three handled corners, the
 * label keeps its current position.
 */
using UnityEngine;

public class ProgressSpriteWithOverlay : FLayoutContainer
{
    public static float XMARGIN = 5.0f;

    protected NodeAlign _alignLabel0;
    private FLabel _label0;
    protected FSprite _sprite;

    public ProgressSpriteWithOverlay(float width, float height, NodeAlign alignLabel0, string label0Text)
    {
        _alignLabel0 = alignLabel0;

        _label0 = new FLabel("gridfont96", string.Empty, Config.gridTextParams);
        _label0.scale = 0.85f;
        _label0.alpha = GridTile.OVERLAY_TEXT_ALPHA;
        AddChild(_label0);

        this._width = width;
        this._height = height;

        SetLabel0Text(label0Text);
    }

    public void CleanBeforeExit()
    {
    }

    public override bool Layout()
    {
        if (_alignLabel0 == NodeAlign.BOTTOMLEFT)
        {
            // Example: a box 100 wide and a 40-wide label at scale 0.85 give x = -50 + 17 + 5 =
            // -28.
            _label0.x = -_width * 0.5f + _label0.textRect.width * _label0.scaleX * 0.5f + XMARGIN;
            // The label centre sits a quarter of its scaled height above the bottom edge. The
            // top-left case uses 0.4 below the top edge instead.
            _label0.y = -_height * 0.5f + _label0.textRect.height * _label0.scaleY * 0.25f;
        }
        else if (_alignLabel0 == NodeAlign.BOTTOMRIGHT)
        {
            _label0.x = _width * 0.5f - _label0.textRect.width * _label0.scaleX * 0.5f - XMARGIN;
            _label0.y = -_height * 0.5f + _label0.textRect.height * _label0.scaleY * 0.25f;
        }
        else if (_alignLabel0 == NodeAlign.TOPLEFT)
        {
            _label0.x = -_width * 0.5f + _label0.textRect.width * _label0.scaleX * 0.5f + XMARGIN;
            _label0.y = _height * 0.5f - _label0.textRect.height * _label0.scaleY * 0.4f;
        }

        base.Layout();

        return false;
    }

    public void SetLabel0Text(string t)
    {
        _label0.text = t;
        SetNeedLayout(true);
    }

    public FSprite sprite { get { return _sprite; } }
}
