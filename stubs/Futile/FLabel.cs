// Stands in for Futile's FLabel (outside code), written from its callers in src/. The font art and
// its config are missing, so every character has the same advance and every line the same height;
// only the drawing is not rebuilt.
using UnityEngine;

/// <summary>
/// Text in a loaded font, centred on the node. Lines are split on '\n'.
/// </summary>
public class FLabel : FFacetElementNode
{
    protected const float CharacterAdvance = 16f;
    protected const float LineHeight = 32f;

    protected string _text;
    protected FTextParams _textParams;
    protected Color _color = Color.white;
    protected bool _doesTextNeedUpdate = true;
    protected Rect _textRect;

    public FLabel(string fontName, string text) : this(fontName, text, new FTextParams())
    {
    }

    public FLabel(string fontName, string text, FTextParams textParams)
    {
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
    /// Measures the text (the letters are the renderer's): each letter advances CharacterAdvance +
    /// kerningOffset, each line is LineHeight + lineHeightOffset high, lines centred on the node.
    /// </summary>
    public void CreateTextQuads()
    {
        _doesTextNeedUpdate = false;
        string[] lines = (_text ?? string.Empty).Split('\n');
        float height = lines.Length * (LineHeight + _textParams.lineHeightOffset);
        float maxWidth = 0f;
        foreach (string line in lines)
        {
            maxWidth = Mathf.Max(maxWidth, line.Length * (CharacterAdvance + _textParams.kerningOffset));
        }
        _textRect = new Rect(-maxWidth * 0.5f, -height * 0.5f, maxWidth, height);
    }
}
