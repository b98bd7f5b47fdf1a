/// <summary>
/// Whether a layout is needed: no, yes, or with animation.
/// </summary>
public enum LayoutNeedType
{
    NO,
    YES,
    ANIMATED
}
