using System.Collections.Generic;
using ClipperLib;

/// <summary>
/// Something that casts a shadow from a light: it joins the light when made and leaves it on
/// Remove. Its position is in the light's space.
/// </summary>
public abstract class LSShadowSource
{
    protected FLightSourceShadow _light;
    protected float _x;
    protected float _y;

    public LSShadowSource(FLightSourceShadow light)
    {
        _light = light;
        _light.AddShadowSource(this);
    }

    public float x
    {
        get { return _x; }
        set { _x = value; }
    }

    public float y
    {
        get { return _y; }
        set { _y = value; }
    }

    /// <summary>
    /// The shadow cast from the light's current position.
    /// </summary>
    public abstract List<IntPoint> GetPolygonShadow();

    public void Remove()
    {
        _light.RemoveShadowSource(this);
    }
}
