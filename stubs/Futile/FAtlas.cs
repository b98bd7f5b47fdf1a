// Stands in for Futile's FAtlas and FAtlasElement (outside code), written from their callers in
// src/. The atlas art is missing: an element is a blank placeholder that only has a name and a size.
using UnityEngine;

/// <summary>
/// A set of elements loaded together; its name is the path it was loaded from.
/// </summary>
public class FAtlas
{
    public string name;

    /// <summary>
    /// The image of an atlas made from a texture at run time (the renderer's to draw).
    /// </summary>
    public Texture2D texture;

    public FAtlas(string name)
    {
        this.name = name;
    }
}

/// <summary>
/// A named image of an atlas. sourceSize is in points.
/// </summary>
public class FAtlasElement
{
    public string name;
    public FAtlas atlas;
    public Vector2 sourceSize;

    public FAtlasElement(string name, FAtlas atlas, float width, float height)
    {
        this.name = name;
        this.atlas = atlas;
        sourceSize = new Vector2(width, height);
    }

    public override string ToString()
    {
        return "FAtlasElement " + name + " (" + sourceSize.x + "x" + sourceSize.y + ")";
    }
}
