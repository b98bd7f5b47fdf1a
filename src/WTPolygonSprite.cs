using UnityEngine;

/// <summary>
/// A polygon filled with one colour. Filling it (triangles) is the renderer's; the sprite keeps its
/// polygon and colour.
/// </summary>
public class WTPolygonSprite : FFacetNode
{
    protected Color _color = Color.white;
    protected WTPolygonData _polygonData;

    public WTPolygonSprite(WTPolygonData polygonData)
    {
        _polygonData = polygonData;
        Init(FFacetType.Triangle, null, polygonData.polygonVertices.Length - 2);
    }

    public Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    public WTPolygonData polygonData
    {
        get { return _polygonData; }
    }

    /// <summary>
    /// The vertices with the sprite's scale and rotation applied (not its position).
    /// </summary>
    public WTPolygonData GetAdjustedPolygonData()
    {
        Vector2[] vertices = new Vector2[_polygonData.polygonVertices.Length];
        for (int i = 0; i < vertices.Length; i++)
        {
            vertices[i] = LocalToContainer(_polygonData.polygonVertices[i]) - GetPosition();
        }
        return new WTPolygonData(vertices);
    }
}
