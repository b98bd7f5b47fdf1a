// Stands in for Futile's FTextParams (outside code).
/// <summary>
/// Added to every character's advance and to every line's height (points).
/// </summary>
public class FTextParams
{
    public float kerningOffset;
    public float lineHeightOffset;
}
