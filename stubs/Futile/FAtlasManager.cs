// Stands in for Futile's FAtlasManager (outside code), written from its callers in src/. The art is
// missing, so an atlas is read from a plain data file: one element a line, "name width height"
// (width and height in points; blank lines and lines starting with '#' are skipped).
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// Holds the elements of the loaded atlases by name, and the fonts.
/// </summary>
public class FAtlasManager
{
    protected Dictionary<string, FAtlasElement> _elementsByName = new Dictionary<string, FAtlasElement>();
    protected Dictionary<string, FAtlasElement> _fontElementsByName = new Dictionary<string, FAtlasElement>();

    public FAtlasManager()
    {
        _elementsByName["Futile_White"] = new FAtlasElement("Futile_White", new FAtlas("Futile_White"), 16f, 16f);
    }

    /// <summary>
    /// Reads the TextAsset path + Futile.resourceSuffix, else path.
    /// </summary>
    public void LoadAtlas(string path)
    {
        TextAsset asset = Resources.Load(path + Futile.resourceSuffix) as TextAsset;
        if (asset == null)
        {
            asset = Resources.Load(path) as TextAsset;
        }
        if (asset == null)
        {
            throw new FutileException("Couldn't load the atlas data file " + path);
        }
        FAtlas atlas = new FAtlas(path);
        foreach (string rawLine in asset.text.Split('\n'))
        {
            string line = rawLine.Trim();
            if (line.Length == 0 || line.StartsWith("#"))
            {
                continue;
            }
            string[] parts = line.Split(new[] { ' ', '\t' }, System.StringSplitOptions.RemoveEmptyEntries);
            float width = float.Parse(parts[1], CultureInfo.InvariantCulture);
            float height = float.Parse(parts[2], CultureInfo.InvariantCulture);
            _elementsByName[parts[0]] = new FAtlasElement(parts[0], atlas, width, height);
        }
    }

    /// <summary>
    /// An atlas of one element, named name, that is the whole texture (a point a pixel).
    /// </summary>
    public void LoadAtlasFromTexture(string name, Texture2D texture)
    {
        FAtlas atlas = new FAtlas(name);
        atlas.texture = texture;
        _elementsByName[name] = new FAtlasElement(name, atlas, texture.width, texture.height);
    }

    public FAtlasElement GetElementWithName(string elementName)
    {
        FAtlasElement element;
        if (!_elementsByName.TryGetValue(elementName, out element))
        {
            throw new FutileException("Couldn't find element named '" + elementName + "'");
        }
        return element;
    }

    /// <summary>
    /// The font art and its config are missing: every character of a font has the same advance
    /// (see FLabel), so no file is read. The font draws from the element of that name when an
    /// atlas holds one, else from a blank placeholder.
    /// </summary>
    public void LoadFont(string name, string elementName, string configPath, float offsetX, float offsetY)
    {
        FAtlasElement element;
        if (!_elementsByName.TryGetValue(elementName, out element))
        {
            element = new FAtlasElement(elementName, new FAtlas(name), 16f, 16f);
        }
        _fontElementsByName[name] = element;
    }

    internal FAtlasElement GetFontElement(string fontName)
    {
        FAtlasElement element;
        if (!_fontElementsByName.TryGetValue(fontName, out element))
        {
            throw new FutileException("Couldn't find font named '" + fontName + "'");
        }
        return element;
    }
}
