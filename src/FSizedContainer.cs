/*
 * A container that carries an explicit width and height, which the constructors take from a single
 * added label or sprite.
 */
using UnityEngine;

public class FSizedContainer : FBaseContainer
{
    protected float _height;
    protected float _width;

    public FSizedContainer() { }
    
    public FSizedContainer(FLabel label)
    {
        AddChild(label);
        // The scaled rect size is copied once, so later changes to the child leave these values
        // stale.
        _width = label.textRect.width * label.scaleX;
        _height = label.textRect.height * label.scaleY;
    }

    public FSizedContainer(FSprite sprite)
    {
        AddChild(sprite);
        _width = sprite.textureRect.width * sprite.scaleX;
        _height = sprite.textureRect.height * sprite.scaleY;
    }

    public virtual float height {
        get { return _height; }
        set { _height = value; }
    }

    public virtual float width {
        get { return _width; }
        set { _width = value; }
    }
}
