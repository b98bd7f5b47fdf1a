/// <summary>
/// One frame of an Animation: the element shown and how long it stays (seconds).
/// </summary>
public class AnimationFrame
{
    public float Duration;
    public FAtlasElement Element;
}
