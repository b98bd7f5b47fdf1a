// Stands in for Futile's FSprite (outside code), written from its callers in src/. Only the drawing
// is not rebuilt: a sprite keeps its element, colour, anchor and shader for the renderer stand-in.
using UnityEngine;

/// <summary>
/// An atlas element shown at the node's position, centred on its anchor (0.5, 0.5 by default).
/// </summary>
public class FSprite : FFacetElementNode
{
    protected Color _color = Color.white;
    protected float _anchorX = 0.5f;
    protected float _anchorY = 0.5f;
    protected FShader _shader = FShader.Basic;

    /// <summary>
    /// The art is missing: a sprite made without an element shows the blank "Futile_White".
    /// </summary>
    public FSprite() : this(Futile.atlasManager.GetElementWithName("Futile_White"))
    {
    }

    public FSprite(string elementName) : this(Futile.atlasManager.GetElementWithName(elementName))
    {
    }

    public FSprite(FAtlasElement element)
    {
        Init(FFacetType.Quad, element, 1);
    }

    public virtual Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public virtual float anchorX
    {
        get { return _anchorX; }
        set { _anchorX = value; }
    }

    public virtual float anchorY
    {
        get { return _anchorY; }
        set { _anchorY = value; }
    }

    public virtual FShader shader
    {
        get { return _shader; }
        set { _shader = value; }
    }

    /// <summary>
    /// The element's rectangle in the sprite's own space (scale not applied).
    /// </summary>
    public virtual Rect textureRect
    {
        get
        {
            float width = _element.sourceSize.x;
            float height = _element.sourceSize.y;
            return new Rect(-_anchorX * width, -_anchorY * height, width, height);
        }
    }
}
