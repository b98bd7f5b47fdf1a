using UnityEngine;

/// <summary>
/// Tile sprite with eight borders (the four sides, then the four corners) switched on where the
/// tile does not match its neighbour; the borders are the renderer's, the sprite keeps which are
/// on. Pooled sprites come from NewPooledFMatchSprite and go back with Release.
/// </summary>
public class FMatchSprite : FSprite
{
    protected bool[] _borders = new bool[8];
    protected Pooling.Pool<FMatchSprite> _pool;

    /// <summary>
    /// The sprite is scaled to be size wide.
    /// </summary>
    public FMatchSprite(string elementName, float size, bool top, bool right, bool bottom, bool left, bool topLeft, bool topRight, bool bottomRight, bool bottomLeft) : base(elementName)
    {
        scale = size / textureRect.width;
        SetBorders(top, right, bottom, left, topLeft, topRight, bottomRight, bottomLeft);
    }

    protected FMatchSprite(Pooling.Pool<FMatchSprite> pool) : base("Futile_White")
    {
        _pool = pool;
    }

    /// <summary>
    /// Factory of a pool: a blank sprite with no border, that Release gives back to that pool.
    /// </summary>
    public static FMatchSprite NewPooledFMatchSprite(Pooling.Pool<FMatchSprite> pool)
    {
        return new FMatchSprite(pool);
    }

    /// <summary>
    /// Gives a pooled sprite back to its pool; it stays in its container. Other sprites are left
    /// alone.
    /// </summary>
    public void Release()
    {
        if (_pool != null)
        {
            _pool.Release(this);
        }
    }

    public void SetBorders(bool top, bool right, bool bottom, bool left, bool topLeft, bool topRight, bool bottomRight, bool bottomLeft)
    {
        _borders[0] = top;
        _borders[1] = right;
        _borders[2] = bottom;
        _borders[3] = left;
        _borders[4] = topLeft;
        _borders[5] = topRight;
        _borders[6] = bottomRight;
        _borders[7] = bottomLeft;
    }
}
