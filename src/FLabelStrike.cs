/// <summary>
/// Label line styles: none, a strike through the middle, or an underline.
/// </summary>
public enum FLabelStrike
{
    NONE,
    MIDDLE,
    UNDERLINE
}
