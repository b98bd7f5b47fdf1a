// Stands in for Futile's FLabel (outside code), written from its callers in src/. The font art and
// its config are missing, so every character has the same advance and every line the same height;
// only the drawing is not rebuilt.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Text in a loaded font, centred on the node. Lines are split on '\n'.
/// </summary>
public class FLabel : FFacetElementNode
{
    protected const float CharacterAdvance = 16f;
    protected const float LineHeight = 32f;

    protected string _fontName;
    protected string _text;
    protected FTextParams _textParams;
    protected Color _color = Color.white;
    protected bool _doesTextNeedUpdate = true;
    protected FLetterQuadLine[] _letterQuadLines;
    protected Rect _textRect;

    public FLabel(string fontName, string text) : this(fontName, text, new FTextParams())
    {
    }

    public FLabel(string fontName, string text, FTextParams textParams)
    {
        _fontName = fontName;
        _text = text;
        _textParams = textParams;
        Init(FFacetType.Quad, Futile.atlasManager.GetFontElement(fontName), 0);
    }

    public virtual string text
    {
        get { return _text; }
        set
        {
            if (_text != value)
            {
                _text = value;
                _doesTextNeedUpdate = true;
            }
        }
    }

    public virtual Color color
    {
        get { return _color; }
        set { _color = value; }
    }

    /// <summary>
    /// The text's bounds in the label's own space (scale not applied).
    /// </summary>
    public Rect textRect
    {
        get
        {
            if (_doesTextNeedUpdate)
            {
                CreateTextQuads();
            }
            return _textRect;
        }
    }

    /// <summary>
    /// Lays the letters out: each advances CharacterAdvance + kerningOffset, each line is
    /// LineHeight + lineHeightOffset high, lines centred on the node.
    /// </summary>
    public void CreateTextQuads()
    {
        _doesTextNeedUpdate = false;
        string[] lines = (_text ?? string.Empty).Split('\n');
        float advance = CharacterAdvance + _textParams.kerningOffset;
        float lineHeight = LineHeight + _textParams.lineHeightOffset;
        float height = lines.Length * lineHeight;
        float maxWidth = 0f;
        _letterQuadLines = new FLetterQuadLine[lines.Length];
        for (int i = 0; i < lines.Length; i++)
        {
            float width = lines[i].Length * advance;
            maxWidth = Mathf.Max(maxWidth, width);
            float top = height * 0.5f - i * lineHeight;
            FLetterQuadLine line = new FLetterQuadLine();
            line.bounds = new Rect(-width * 0.5f, top - lineHeight, width, lineHeight);
            line.letterCount = lines[i].Length;
            line.quads = new FLetterQuad[lines[i].Length];
            for (int j = 0; j < lines[i].Length; j++)
            {
                line.quads[j].character = lines[i][j];
                line.quads[j].rect = new Rect(line.bounds.x + j * advance, line.bounds.y, advance, lineHeight);
            }
            _letterQuadLines[i] = line;
        }
        _textRect = new Rect(-maxWidth * 0.5f, -height * 0.5f, maxWidth, height);
    }
}
