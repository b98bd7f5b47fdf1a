using System.Collections.Generic;
using ClipperLib;
using UnityEngine;

/// <summary>
/// Shadows cast from a point light, over an area of width by height, by the shadow sources
/// registered with it. While on the stage it gathers their shadow polygons every frame; filling
/// them in shadowColor is the renderer's.
/// </summary>
public class FLightSourceShadow : FNode
{
    protected float _height;
    protected Vector2 _lightSource;
    protected Color _shadowColor = Color.black;
    protected List<List<IntPoint>> _shadowPolygons = new List<List<IntPoint>>();
    protected List<LSShadowSource> _sources = new List<LSShadowSource>();
    protected float _width;

    public FLightSourceShadow(float width, float height)
    {
        SetSize(width, height);
    }

    public float height
    {
        get { return _height; }
    }

    public Vector2 lightSource
    {
        get { return _lightSource; }
        set { _lightSource = value; }
    }

    public Color shadowColor
    {
        get { return _shadowColor; }
        set { _shadowColor = value; }
    }

    public float width
    {
        get { return _width; }
    }

    public void AddShadowSource(LSShadowSource source)
    {
        _sources.Add(source);
    }

    public override void HandleAddedToStage()
    {
        Futile.instance.SignalUpdate += HandleUpdate;
        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;
        base.HandleRemovedFromStage();
    }

    protected void HandleUpdate()
    {
        _shadowPolygons.Clear();
        foreach (LSShadowSource source in _sources)
        {
            _shadowPolygons.Add(source.GetPolygonShadow());
        }
    }

    public void RemoveShadowSource(LSShadowSource source)
    {
        _sources.Remove(source);
    }

    public void SetSize(float width, float height)
    {
        _width = width;
        _height = height;
    }
}
