using UnityEngine;

/// <summary>
/// A polygon's vertices, in order around its outline.
/// </summary>
public class WTPolygonData
{
    public Vector2[] polygonVertices;

    public WTPolygonData(Vector2[] polygonVertices)
    {
        this.polygonVertices = polygonVertices;
    }
}
