/*
 * Wraps a sized content container in a slice-sprite background sized to the content plus four
 * margins. UpdateLayout recomputes the outer size, resizes the background and offsets the content.
 * The constructor and each margin setter that changes a value call it, but a change to the
 * content's own size needs an explicit call.
 */
using UnityEngine;

public class FSliceContainer : FSizedContainer
{
    protected float _marginLeft;
    protected float _marginRight;
    protected float _marginTop;
    protected float _marginBottom;
    protected FSliceSprite _bg;
    protected FSizedContainer _content;

    /// <summary>
    /// Inset used for all four sides of every background; twice this is the smallest size the
    /// background is drawn at before scaling takes over.
    /// </summary>
    public static float cornerSize= 32.0f;

    public FSliceContainer(FSizedContainer content, string bgElement, float margin)
    {
        _marginLeft = _marginRight = _marginTop = _marginBottom = margin;
        _content = content;

        _bg = new FSliceSprite(bgElement, _content.width + _marginLeft + _marginRight, _content.height + _marginTop + _marginBottom, cornerSize, cornerSize, cornerSize, cornerSize);
        AddChild(_bg);
        AddChild(_content);
        UpdateLayout();
    }

    protected void SetBgSizeOrScale(float w, float h)
    {
        // Below twice the corner size the background keeps the aspect ratio and is scaled down
        // instead, e.g. w=40, h=100 gives bgWidth 64, bgHeight 160 and scale 0.625.
        float minSize = cornerSize * 2;
        float bgWidth = w;
        float bgHeight = h;

        if (bgWidth < minSize) {
            bgWidth = minSize;
            bgHeight = h * bgWidth / w;
        }

        if (bgHeight < minSize) {
            bgHeight = minSize;
            bgWidth = w * bgHeight / h;
        }

        _bg.width = bgWidth;
        _bg.height = bgHeight;

        _bg.scale = w / bgWidth;
    }
    
    public void UpdateLayout()
    {
        _width = _content.width + _marginLeft + _marginRight;
        _height = _content.height + _marginTop + _marginBottom;

        SetBgSizeOrScale(_width, _height);

        // The content sits midway between the margins, e.g. left 10 and right 30 moves x to -10.
        _content.x = -(_marginRight - _marginLeft) * 0.5f;
        _content.y = -(_marginTop - _marginBottom) * 0.5f;
    }
    
    public FSizedContainer content {
        get { return _content; }
    }

    
    public float marginBottom {
        get { return _marginBottom; }
        set {
            // Equal values skip the relayout.
            if (value != _marginBottom) {
                _marginBottom = value;
                UpdateLayout();
            }
        }
    }

    public float marginLeft {
        get { return _marginLeft; }
        set {
            if (value != _marginLeft) {
                _marginLeft = value;
                UpdateLayout();
            }
        }
    }

    public float marginRight {
        get { return _marginRight; }
        set {
            if (value != _marginRight) {
                _marginRight = value;
                UpdateLayout();
            }
        }
    }

    public float marginTop {
        get { return _marginTop; }
        set {
            if (value != _marginTop) {
                _marginTop = value;
                UpdateLayout();
            }
        }
    }
}
