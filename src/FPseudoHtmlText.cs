/*
 * Turns marked-up text into positioned labels and nodes in two stages. Parse, which SetText runs
 * only for new text, splits the string into pieces: runs of letters, runs of spaces, breaks, and
 * nodes built from tags, each pointing at the style on top of a style stack. Layout packs the
 * pieces into lines no wider than maxWidth, merges same-style text into one run, places the block
 * centred on the node and creates one label per text run. Each run records the index of its first
 * character, and UpdateVisibleChars uses these indices to cut labels and hide nodes from
 * endVisibleCharIdx on. All measuring goes through one shared label.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Text written in a small HTML-like markup, laid out in lines no wider than maxWidth and centred
/// on the node as a block of width by height.
/// Tags: &lt;style text-color='#RRGGBB' text-scale='s' text-alpha='a' align='left|center|right'&gt;
/// (nested, closed by &lt;/style&gt;), &lt;br/&gt;, &lt;fsprite src width height/&gt; (a width may be a
/// percentage of maxWidth), &lt;fbutton/&gt; and &lt;fslicebutton/&gt; (src, down, sound, scale,
/// color-down, label, label-font, label-scale, label-color, label-color-down, label-kerningoffset,
/// label-heightoffset, label-margin-x, label-margin-y, action, data: a release calls the public
/// method named by action on the action target, with data when it takes a parameter) and
/// &lt;fcontainer tag width/&gt; (the container of the list with that tag). Other tags are ignored.
/// Lines are lineSpacing apart; every character, and every node, counts one in charCount.
/// </summary>
public class FPseudoHtmlText : FLayoutContainer
{
    /// <summary>
    /// Clone copies every field, so a nested style starts as its parent and changes only what its
    /// tag sets. Pieces hold references to these objects, which lets PlaceText compare styles by
    /// identity.
    /// </summary>
    protected class Style
    {
        public Color color = Color.white;
        public float scale = 1f;
        public float alpha = 1f;
        public PseudoHtmlTextAlign align;

        public Style Clone()
        {
            return (Style)MemberwiseClone();
        }
    }

    /// <summary>
    /// A parsed word, run of spaces, node or line break.
    /// </summary>
    protected class Piece
    {
        public string text;
        public bool isSpace;
        public bool isBreak;
        public Style style;
        public FNode node;
    }

    /// <summary>
    /// What one line shows: a label for consecutive text of one style, or a node.
    /// </summary>
    protected class Run
    {
        public string text;
        public Style style;
        public FNode node;
        /// <summary>
        /// Relative to the line's left edge until Layout adds the alignment offset; after that it
        /// is the run's left edge in node space.
        /// </summary>
        public float x;
        public float width;
        public float height;
        public FLabel label;
        /// <summary>
        /// Count of characters before this run in layout order, a node counting as one.
        /// </summary>
        public int firstCharIdx;
    }

    protected class Line
    {
        public List<Run> runs = new List<Run>();
        public float width;
        public float height;
        /// <summary>
        /// Set from the first piece placed on the line, so a style's align takes effect from the
        /// start of a line.
        /// </summary>
        public PseudoHtmlTextAlign align;
    }

    /// <summary>
    /// Matches name='value' or name="value"; group 2 holds a single-quoted value and group 3 a
    /// double-quoted one. Unquoted values are not matched and so are ignored.
    /// </summary>
    protected static Regex _attributesRegex = new Regex("([\\w-]+)\\s*=\\s*(?:'([^']*)'|\"([^\"]*)\")");

    protected object _actionTarget;
    protected PseudoHtmlTextAlign _align;
    protected int _charCount;
    protected List<FSizedContainer> _containers;
    /// <summary>
    /// -1 means no limit: the getter then returns charCount and everything is shown.
    /// </summary>
    protected int _endVisibleCharIdx = -1;
    protected string _fontFile;
    protected float _lineSpacing;
    protected List<Line> _lines = new List<Line>();
    protected float _maxWidth;
    /// <summary>
    /// One label reused for every measurement. It has the base font and text params but no style
    /// scale, which Measure multiplies in afterwards.
    /// </summary>
    protected FLabel _measureLabel;
    /// <summary>
    /// Null until the first Parse; SetText uses that to force the first parse even when the text is
    /// null.
    /// </summary>
    protected List<Piece> _pieces;
    protected string _text;
    protected FTextParams _textParams;

    public FPseudoHtmlText(string fontFile, string text, FTextParams textParams, float maxWidth, PseudoHtmlTextAlign align, float lineSpacing, object actionTarget) : this(fontFile, text, textParams, null, maxWidth, align, lineSpacing, actionTarget)
    {
    }

    public FPseudoHtmlText(string fontFile, string text, FTextParams textParams, List<FSizedContainer> containers, float maxWidth, PseudoHtmlTextAlign align = PseudoHtmlTextAlign.left, float lineSpacing = 1f, object actionTarget = null)
    {
        _fontFile = fontFile;
        _textParams = textParams;
        _containers = containers;
        _maxWidth = maxWidth;
        _align = align;
        _lineSpacing = lineSpacing;
        _actionTarget = actionTarget;
        _measureLabel = new FLabel(fontFile, string.Empty, textParams);

        // SetText parses and lays out, so the node has its size as soon as it is built.
        SetText(text);
    }

    public int charCount
    {
        get { return _charCount; }
    }

    /// <summary>
    /// Characters from this index on are hidden; nodes are hidden the same way.
    /// </summary>
    public int endVisibleCharIdx
    {
        get { return _endVisibleCharIdx < 0 ? _charCount : _endVisibleCharIdx; }
        set
        {
            // Setting only re-truncates the labels that already exist; no layout happens.
            _endVisibleCharIdx = value;
            UpdateVisibleChars();
        }
    }

    protected void AddNodePiece(FNode node, Style style)
    {
        _pieces.Add(new Piece { node = node, style = style });
    }

    /// <summary>
    /// Splits text into alternating runs of spaces and non-spaces, and each '\n' becomes its own
    /// break piece. Example: "ab  c\nd" gives "ab", "  " (a space piece), "c", a break, "d". Only
    /// the space character counts as space; a tab stays inside a word.
    /// </summary>
    protected void AddTextPieces(string text, Style style)
    {
        int i = 0;
        while (i < text.Length)
        {
            if (text[i] == '\n')
            {
                _pieces.Add(new Piece { isBreak = true, style = style });
                i++;
                continue;
            }

            bool isSpace = (text[i] == ' ');
            int start = i;
            while (i < text.Length && text[i] != '\n' && (text[i] == ' ') == isSpace)
            {
                i++;
            }
            _pieces.Add(new Piece { text = text.Substring(start, i - start), isSpace = isSpace, style = style });
        }
    }

    /// <summary>
    /// Looks up a public instance or static method by name on the target's runtime type. A method
    /// with no parameters is called without data; any other gets data as its one argument, null
    /// when the tag had no data attribute.
    /// </summary>
    protected void CallAction(string action, string data)
    {
        if (_actionTarget == null || action == null)
        {
            return;
        }

        MethodInfo method = _actionTarget.GetType().GetMethod(action, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
        if (method == null)
        {
            Debug.LogError("FPseudoHtmlText: no public method " + action + " on " + _actionTarget.GetType().Name);
            return;
        }

        method.Invoke(_actionTarget, method.GetParameters().Length == 0 ? null : new object[] { data });
    }

    /// <summary>
    /// All attributes are read before the button is built so the release handlers can capture
    /// action and data. Every number is parsed with the invariant culture, so decimals are always
    /// written with '.'.
    /// </summary>
    protected FNode CreateButton(string tag, Dictionary<string, string> attributes, Style style)
    {
        string src = GetAttribute(attributes, "src", "Futile_White");
        string down = GetAttribute(attributes, "down", src);
        string sound = GetAttribute(attributes, "sound", null);
        string label = GetAttribute(attributes, "label", null);
        float labelScale = ParseFloat(GetAttribute(attributes, "label-scale", "1"));
        Color labelColor = ParseColor(GetAttribute(attributes, "label-color", null), Color.white);
        Color labelColorDown = ParseColor(GetAttribute(attributes, "label-color-down", null), labelColor);
        FTextParams labelParams = new FTextParams();
        labelParams.kerningOffset = ParseFloat(GetAttribute(attributes, "label-kerningoffset", "0"));
        labelParams.lineHeightOffset = ParseFloat(GetAttribute(attributes, "label-heightoffset", "0"));
        string labelFont = GetAttribute(attributes, "label-font", _fontFile);
        string action = GetAttribute(attributes, "action", null);
        string data = GetAttribute(attributes, "data", null);
        FNode button;

        if (tag == "fslicebutton")
        {
            // Starts at 64 by 64 and keeps that size when there is no label.
            FSliceButton sliceButton = new FSliceButton(64, 64, src, down, Color.white, ParseColor(GetAttribute(attributes, "color-down", null), Color.white), sound);
            if (label != null)
            {
                sliceButton.AddLabelA(labelFont, label, labelParams, 0f, 0f, labelColor);
                sliceButton.labelA.scale = labelScale;
                sliceButton.SetLabelColors(labelColor, labelColorDown);
                // Resized to the label's scaled size plus twice each margin. Example: a 100 by 20
                // label at label-scale 0.5 with margins 8 and 4 gives 66 by 18.
                sliceButton.SetSizeOrScale(sliceButton.labelA.textRect.width * labelScale + 2 * ParseFloat(GetAttribute(attributes, "label-margin-x", "0")),
                    sliceButton.labelA.textRect.height * labelScale + 2 * ParseFloat(GetAttribute(attributes, "label-margin-y", "0")));
            }
            sliceButton.SignalRelease += (FSliceButton b) => CallAction(action, data);
            button = sliceButton;
        }
        else
        {
            // A plain FButton keeps its sprite size; a label is only added on top and does not
            // change the hit rect that NodeSize reads.
            FButton fButton = new FButton(src, down, null, sound);
            if (attributes.ContainsKey("color-down"))
            {
                fButton.SetColors(Color.white, ParseColor(attributes["color-down"], Color.white));
            }
            if (label != null)
            {
                FLabel fLabel = new FLabel(labelFont, label, labelParams);
                fLabel.scale = labelScale;
                fLabel.color = labelColor;
                fButton.AddChild(fLabel);
            }
            fButton.SignalRelease += (FButton b) => CallAction(action, data);
            button = fButton;
        }

        // Applied to both kinds after construction; NodeSize multiplies by it during layout. Alpha
        // comes from the enclosing style.
        button.scale = ParseFloat(GetAttribute(attributes, "scale", "1"));
        button.alpha = style.alpha;
        return button;
    }

    /// <summary>
    /// Stores the finished line and returns a fresh one with the default align; callers that go on
    /// with a piece on the new line set its align themselves.
    /// </summary>
    protected Line EndLine(Line line)
    {
        _lines.Add(line);
        return new Line { align = _align };
    }

    protected static string GetAttribute(Dictionary<string, string> attributes, string name, string defaultValue)
    {
        string value;
        return attributes.TryGetValue(name, out value) ? value : defaultValue;
    }

    /// <summary>
    /// Lays the text out again for the current maxWidth; returns true when the size changed.
    /// </summary>
    public override bool Layout()
    {
        // Old size kept so the end of the method can report whether it changed.
        float oldWidth = _width;
        float oldHeight = _height;

        // Everything is rebuilt: old labels and nodes are removed and charCount restarts, so node
        // pieces are added again below and labels are created anew.
        RemoveAllChildren();
        _lines.Clear();
        _charCount = 0;

        Line line = new Line { align = _align };
        // Space between words waits here until a following word or node lands on the same line.
        // Space before a wrap is dropped, and space at the start of a line is never queued.
        float pendingSpace = 0f;
        string pendingSpaceText = string.Empty;

        foreach (Piece piece in _pieces)
        {
            if (piece.isBreak)
            {
                // An empty line, such as two breaks in a row, still takes the height of one
                // character in the break's style, so blank lines keep their spacing.
                if (line.runs.Count == 0)
                {
                    line.height = Measure("A", piece.style).y;
                }
                line = EndLine(line);
                pendingSpace = 0f;
                pendingSpaceText = string.Empty;
                continue;
            }

            if (line.runs.Count == 0)
            {
                line.align = piece.style.align;
            }

            if (piece.isSpace)
            {
                if (line.runs.Count > 0)
                {
                    pendingSpace += Measure(piece.text, piece.style).x;
                    pendingSpaceText += piece.text;
                }
                continue;
            }

            string text = piece.text;
            while (true)
            {
                // Loops because an overlong word may be cut several times; each pass measures what
                // is left of it.
                Vector2 size = (piece.node != null) ? NodeSize(piece.node) : Measure(text, piece.style);
                float width = size.x;

                // Wraps before this piece when the line already holds something and the piece plus
                // the queued space would pass maxWidth; a maxWidth of 0 or less turns wrapping
                // off. Example: maxWidth 100, line width 80, space 5, word 20: 105 > 100, so the
                // word starts a new line.
                if (line.runs.Count > 0 && _maxWidth > 0 && line.width + pendingSpace + width > _maxWidth)
                {
                    line = EndLine(line);
                    line.align = piece.style.align;
                    pendingSpace = 0f;
                    pendingSpaceText = string.Empty;
                }

                if (piece.node == null && line.runs.Count == 0 && _maxWidth > 0 && width > _maxWidth && text.Length > 1)
                {
                    // A word wider than a whole line (e.g. text written without spaces) is cut
                    // after the last character that fits, at least one.
                    int count = 1;
                    // Grows the prefix while the next longer one still fits. Example: "abcdef"
                    // with 30-wide letters and maxWidth 100 cuts "abc", and "def" then fits on the
                    // next pass. Nodes are never cut; a node wider than maxWidth sits alone on its
                    // line.
                    while (count < text.Length && Measure(text.Substring(0, count + 1), piece.style).x <= _maxWidth)
                    {
                        count++;
                    }
                    PlaceText(line, text.Substring(0, count), string.Empty, 0f, piece.style);
                    line = EndLine(line);
                    line.align = piece.style.align;
                    text = text.Substring(count);
                    continue;
                }

                if (piece.node != null)
                {
                    // A node starts after the queued space, but the space text is not shown, as
                    // only labels carry text.
                    Run run = new Run { node = piece.node, x = line.width + pendingSpace, width = size.x, height = size.y };
                    line.runs.Add(run);
                    line.width = run.x + run.width;
                    line.height = Mathf.Max(line.height, run.height);
                }
                else
                {
                    PlaceText(line, text, pendingSpaceText, pendingSpace, piece.style);
                }
                pendingSpace = 0f;
                pendingSpaceText = string.Empty;
                break;
            }
        }
        // A trailing empty line is dropped, but empty text still yields one line of zero height,
        // so the size is 0 by 0.
        if (line.runs.Count > 0 || _lines.Count == 0)
        {
            EndLine(line);
        }

        _width = 0f;
        _height = 0f;
        foreach (Line l in _lines)
        {
            _width = Mathf.Max(_width, l.width);
            _height += l.height;
        }
        // lineSpacing goes only between lines: three lines of height 20 with spacing 4 make 68.
        _height += _lineSpacing * (_lines.Count - 1);

        // The block is centred on the node: lines go down from +height/2, and each line's runs are
        // shifted by its alignment inside the block width.
        float top = _height * 0.5f;
        foreach (Line l in _lines)
        {
            // Left edge of the line. Example with block width 200 and line width 120: center gives
            // -60, right gives -20, left (the default) gives -100.
            float left;
            if (l.align == PseudoHtmlTextAlign.center)
            {
                left = -l.width * 0.5f;
            }
            else if (l.align == PseudoHtmlTextAlign.right)
            {
                left = _width * 0.5f - l.width;
            }
            else
            {
                left = -_width * 0.5f;
            }

            foreach (Run run in l.runs)
            {
                run.x += left;
                // Every run stands on the bottom of its line.
                float y = top - l.height + run.height * 0.5f;
                // Indices follow layout order, top line first and left to right, which is also the
                // order the text was read in.
                run.firstCharIdx = _charCount;
                if (run.node != null)
                {
                    run.node.x = run.x + run.width * 0.5f;
                    run.node.y = y;
                    AddChild(run.node);
                    _charCount++;
                }
                else
                {
                    // Each label uses the shared font and text params with its style's scale,
                    // colour and alpha, so one label shows one style.
                    run.label = new FLabel(_fontFile, run.text, _textParams);
                    run.label.scale = run.style.scale;
                    run.label.color = run.style.color;
                    run.label.alpha = run.style.alpha;
                    run.label.x = run.x + run.width * 0.5f;
                    run.label.y = y;
                    AddChild(run.label);
                    _charCount += run.text.Length;
                }
            }
            // Moves down past this line and the gap below it.
            top -= l.height + _lineSpacing;
        }

        // Applies the current endVisibleCharIdx to the new runs before base.Layout runs with the
        // new size.
        UpdateVisibleChars();
        base.Layout();

        // Only a size change counts; new content at the same size returns false.
        return (_width != oldWidth || _height != oldHeight);
    }

    /// <summary>
    /// Scaled size of a node as the text places it.
    /// </summary>
    protected static Vector2 NodeSize(FNode node)
    {
        // Sized containers and slice buttons give their own size, a plain FButton its hit rect,
        // and any other node is read as an FSprite and gives its texture rect; each is multiplied
        // by the node's scale per axis.
        FSizedContainer sizedContainer = node as FSizedContainer;
        if (sizedContainer != null)
        {
            return new Vector2(sizedContainer.width * node.scaleX, sizedContainer.height * node.scaleY);
        }

        FSliceButton sliceButton = node as FSliceButton;
        if (sliceButton != null)
        {
            return new Vector2(sliceButton.width * node.scaleX, sliceButton.height * node.scaleY);
        }

        FButton button = node as FButton;
        Rect rect = (button != null) ? button.hitRect : (node as FSprite).textureRect;
        return new Vector2(rect.width * node.scaleX, rect.height * node.scaleY);
    }

    /// <summary>
    /// Scaled size of a text in a style.
    /// </summary>
    protected Vector2 Measure(string text, Style style)
    {
        // Setting the shared label's text and reading textRect gives the unscaled size; the style
        // scale then multiplies both axes. Colour and alpha play no part.
        _measureLabel.text = text;
        Rect rect = _measureLabel.textRect;
        return new Vector2(rect.width * style.scale, rect.height * style.scale);
    }

    protected void Parse()
    {
        _pieces = new List<Piece>();
        // The base style is white, scale 1, alpha 1, with the constructor's align; it stays at the
        // bottom of the stack for the whole text.
        List<Style> styles = new List<Style> { new Style { align = _align } };
        string text = _text ?? string.Empty;
        int i = 0;

        while (i < text.Length)
        {
            int tagStart = text.IndexOf('<', i);
            // A '<' with no later '>' ends tag reading: the rest, '<' included, is taken as plain
            // text.
            int tagEnd = (tagStart < 0) ? -1 : text.IndexOf('>', tagStart);
            if (tagStart < 0 || tagEnd < 0)
            {
                AddTextPieces(text.Substring(i), styles[styles.Count - 1]);
                break;
            }

            AddTextPieces(text.Substring(i, tagStart - i), styles[styles.Count - 1]);
            // The tag's inner text is trimmed first, so "< br/ >" still reads as br.
            ParseTag(text.Substring(tagStart + 1, tagEnd - tagStart - 1).Trim(), styles);
            i = tagEnd + 1;
        }
    }

    /// <summary>
    /// Reads two hex digits each for red, green and blue after any leading '#', and a fourth pair
    /// as alpha when there are at least eight digits; otherwise alpha stays 1. Example: "#FF8000"
    /// gives red 1, green 128/255, blue 0.
    /// </summary>
    protected static Color ParseColor(string value, Color defaultColor)
    {
        if (value == null)
        {
            return defaultColor;
        }

        string hex = value.TrimStart('#');
        Color color = new Color(int.Parse(hex.Substring(0, 2), NumberStyles.HexNumber) / 255f,
            int.Parse(hex.Substring(2, 2), NumberStyles.HexNumber) / 255f,
            int.Parse(hex.Substring(4, 2), NumberStyles.HexNumber) / 255f);
        if (hex.Length >= 8)
        {
            color.a = int.Parse(hex.Substring(6, 2), NumberStyles.HexNumber) / 255f;
        }
        return color;
    }

    protected static float ParseFloat(string value)
    {
        return float.Parse(value, CultureInfo.InvariantCulture);
    }

    protected void ParseTag(string tag, List<Style> styles)
    {
        Style style = styles[styles.Count - 1];

        // Only '</style>' has an effect: it pops one level but never the base style, so an extra
        // close is ignored. Any other closing tag does nothing.
        if (tag.StartsWith("/"))
        {
            if (tag.Substring(1).Trim() == "style" && styles.Count > 1)
            {
                styles.RemoveAt(styles.Count - 1);
            }
            return;
        }

        // The name is the leading run of letters, digits and '-'; the rest, a trailing '/'
        // included, is searched for attributes.
        int nameEnd = 0;
        while (nameEnd < tag.Length && (char.IsLetterOrDigit(tag[nameEnd]) || tag[nameEnd] == '-'))
        {
            nameEnd++;
        }
        string name = tag.Substring(0, nameEnd);
        Dictionary<string, string> attributes = new Dictionary<string, string>();
        foreach (Match match in _attributesRegex.Matches(tag.Substring(nameEnd)))
        {
            // A repeated attribute keeps its last value.
            attributes[match.Groups[1].Value] = match.Groups[2].Success ? match.Groups[2].Value : match.Groups[3].Value;
        }

        if (name == "br")
        {
            _pieces.Add(new Piece { isBreak = true, style = style });
        }
        else if (name == "style")
        {
            // Unset attributes inherit from the enclosing style: scale and alpha fall back to its
            // values, written out and parsed back, and align, when given, is parsed by enum name,
            // case-sensitively.
            Style newStyle = style.Clone();
            newStyle.color = ParseColor(GetAttribute(attributes, "text-color", null), style.color);
            newStyle.scale = ParseFloat(GetAttribute(attributes, "text-scale", style.scale.ToString(CultureInfo.InvariantCulture)));
            newStyle.alpha = ParseFloat(GetAttribute(attributes, "text-alpha", style.alpha.ToString(CultureInfo.InvariantCulture)));
            if (attributes.ContainsKey("align"))
            {
                newStyle.align = (PseudoHtmlTextAlign)System.Enum.Parse(typeof(PseudoHtmlTextAlign), attributes["align"]);
            }
            styles.Add(newStyle);
        }
        else if (name == "fsprite")
        {
            // Width alone scales both axes to that width, height alone scales both to that height,
            // and both set each axis on its own. Example: a 50-wide texture with width='20%' and
            // maxWidth 400 gets scale 80/50 = 1.6. The percentage is taken of maxWidth at parse
            // time.
            FSprite sprite = new FSprite(GetAttribute(attributes, "src", "Futile_White"));
            sprite.alpha = style.alpha;
            Rect rect = sprite.textureRect;
            string width = GetAttribute(attributes, "width", null);
            string height = GetAttribute(attributes, "height", null);
            if (width != null)
            {
                float w = width.EndsWith("%") ? ParseFloat(width.TrimEnd('%')) * 0.01f * _maxWidth : ParseFloat(width);
                sprite.scale = w / rect.width;
            }
            if (height != null)
            {
                sprite.scaleY = ParseFloat(height) / rect.height;
                if (width == null)
                {
                    sprite.scaleX = sprite.scaleY;
                }
            }
            AddNodePiece(sprite, style);
        }
        else if (name == "fbutton" || name == "fslicebutton")
        {
            // Buttons are built while parsing, so they are created once per text, not once per
            // layout.
            AddNodePiece(CreateButton(name, attributes, style), style);
        }
        else if (name == "fcontainer" && _containers != null)
        {
            // Without a tag attribute the tag is -1. The first container whose tag matches is
            // used, and width rescales it uniformly to that width unless its own width is 0.
            int containerTag = int.Parse(GetAttribute(attributes, "tag", "-1"));
            foreach (FSizedContainer sizedContainer in _containers)
            {
                if (sizedContainer.tag == containerTag)
                {
                    if (attributes.ContainsKey("width") && sizedContainer.width > 0)
                    {
                        sizedContainer.scale = ParseFloat(attributes["width"]) / sizedContainer.width;
                    }
                    AddNodePiece(sizedContainer, style);
                    break;
                }
            }
        }
    }

    /// <summary>
    /// Adds text to the line, into its last label when that one has the same style.
    /// </summary>
    protected void PlaceText(Line line, string text, string spaceText, float space, Style style)
    {
        // Merging needs the very same Style object and a text run, so text after a node or under a
        // reopened style tag starts a new run. A merged run is measured again as a whole, spaces
        // included, rather than by adding widths.
        Run last = (line.runs.Count > 0) ? line.runs[line.runs.Count - 1] : null;
        if (last != null && last.node == null && last.style == style)
        {
            last.text += spaceText + text;
            Vector2 size = Measure(last.text, style);
            last.width = size.x;
        }
        else
        {
            // A new run starts after the queued space, whose text is left out because it lies
            // between runs.
            Vector2 size = Measure(text, style);
            last = new Run { text = text, style = style, x = line.width + space, width = size.x, height = size.y };
            line.runs.Add(last);
        }
        line.width = last.x + last.width;
        line.height = Mathf.Max(line.height, last.height);
    }

    public void SetMaxWidth(float maxWidth)
    {
        // Only stores the width; nothing is reflowed until Layout or SetText runs.
        _maxWidth = maxWidth;
    }

    /// <summary>
    /// Lays the text out at once; the same text is only laid out again.
    /// </summary>
    public void SetText(string text)
    {
        // Parses only for new text but always lays out, so calling it with the same text reflows
        // without parsing again.
        if (_pieces == null || text != _text)
        {
            _text = text;
            Parse();
        }
        Layout();
    }

    protected void UpdateVisibleChars()
    {
        // A node is shown when its index is before end; a label shows its first end - firstCharIdx
        // characters, held within 0 and its length. Example: run "hello" at index 10 with end 13
        // shows "hel".
        int end = endVisibleCharIdx;
        foreach (Line line in _lines)
        {
            foreach (Run run in line.runs)
            {
                if (run.node != null)
                {
                    run.node.isVisible = (end > run.firstCharIdx);
                }
                else if (run.label != null)
                {
                    int count = System.Math.Max(0, System.Math.Min(run.text.Length, end - run.firstCharIdx));
                    run.label.text = run.text.Substring(0, count);
                    // The shown part keeps its place: it starts where the whole text starts.
                    run.label.x = run.x + Measure(run.label.text, run.style).x * 0.5f;
                }
            }
        }
    }
}
