/*
 * Generates an endless parallax strip of sprites chosen at random from `_elements` inside a window
 * `_size` wide, centred on the origin. Scroll moves every sprite left by addX·scrollRatio. When
 * the rightmost sprite's left edge enters the window, it appends a new sprite after it with a
 * random gap. When the leftmost sprite is fully past the left side, it removes it. At most one
 * sprite is added and one removed per call.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class FEndlessScroll : FBaseContainer
{
    protected List<string> _elements;
    private float _marginMax;
    private float _marginMin;
    private float _scaleMax;
    private float _scaleMin;
    protected float _scrollRatio;
    protected float _size;
    protected List<FSprite> _sprites;
    protected Color _tint = Color.white;

    public FEndlessScroll(float scrollRatio, float size, List<string> elements, float marginMin, float marginMax, float scaleMin, float scaleMax)
    {
        _marginMin = marginMin;
        _marginMax = marginMax;
        _scaleMin = scaleMin;
        _scaleMax = scaleMax;
        _scrollRatio = scrollRatio;
        _size = size;
        _elements = elements;
        _sprites = new List<FSprite>();
        AddNewSprite(_size * 0.5f);
    }

    /// <summary>
    /// Places the new sprite `limitX + margin` to the right, sitting on y = 0. If a negative margin
    /// would start it inside the window, it is moved so its left edge sits exactly on the window's
    /// right edge. The constructor calls this with limitX = size/2, so the first sprite starts just
    /// outside the right edge.
    /// </summary>
    protected void AddNewSprite(float limitX)
    {
        FSprite lpSprite = NewRandomSprite();
        AddChild(lpSprite);
        _sprites.Add(lpSprite);
        lpSprite.y = lpSprite.textureRect.height * 0.5f * lpSprite.scale;
        float lvMargin = RXRandom.Range(_marginMin, _marginMax);
        lpSprite.x = limitX + lvMargin + lpSprite.textureRect.width * 0.5f * lpSprite.scale;
        if(SpriteInRight(lpSprite)) {
            lpSprite.x = lpSprite.textureRect.width * 0.5f * lpSprite.scale + _size * 0.5f;
        }
    }

    protected FSprite NewRandomSprite()
    {
        return new FSprite(RXRandom.AnyItem(_elements)) { scale = RXRandom.Range(_scaleMin, _scaleMax), color = _tint };
    }

    /// <summary>
    /// Only the window bounds change; sprites already placed keep their positions.
    /// </summary>
    public void Resize(float size)
    {
        _size = size;
    }

    /// <summary>
    /// Positive addX moves content left, scaled by the ratio.
    /// </summary>
    public void Scroll(float addX)
    {
        addX *= _scrollRatio;
        if(_sprites.Count > 0) {
            foreach(FSprite sprite in _sprites)
            {
                sprite.x = sprite.x - addX;
            }
            FSprite lpLast = _sprites[_sprites.Count - 1];
            if(SpriteInRight(lpLast)) {
                AddNewSprite(lpLast.x + lpLast.textureRect.width * 0.5f * lpLast.scale);
            }
            // Only the first sprite is tested, so removals happen in list order, oldest first.
            lpLast = _sprites[0];
            if(SpriteOutLeft(lpLast)) {
                lpLast.RemoveFromContainer();
                _sprites.RemoveAt(0);
            }
        }
    }

    protected bool SpriteInRight(FSprite sprite)
    {
        return sprite.x - sprite.textureRect.width * 0.5f * sprite.scale < _size * 0.5f;
    }

    protected bool SpriteOutLeft(FSprite sprite)
    {
        return sprite.x + sprite.textureRect.width * 0.5f * sprite.scale < -_size * 0.5f;
    }

    public Color tint
    {
        get
        {
            return _tint;
        }
        set
        {
            // New sprites also take this tint, in NewRandomSprite.
            _tint = value;
            foreach(FSprite sprite in _sprites)
            {
                sprite.color = _tint;
            }
        }
    }
}
