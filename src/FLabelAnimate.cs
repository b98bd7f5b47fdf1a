/// <summary>
/// Label whose text shows up to endVisibleCharIdx (tweened to reveal it letter by letter); it
/// starts with nothing shown. Hiding the letters past it is the renderer's.
/// </summary>
public class FLabelAnimate : FLabel
{
    public FLabelAnimate(string fontName, string text) : base(fontName, text)
    {
    }

    public int endVisibleCharIdx { get; set; }
}
