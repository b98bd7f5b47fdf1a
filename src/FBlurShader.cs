/// <summary>
/// Blur of blurAmount (tweened by name). The pass itself is the renderer's.
/// </summary>
public class FBlurShader : FShader
{
    protected float _blurAmount;

    public FBlurShader(float blurAmount) : base("Blur")
    {
        _blurAmount = blurAmount;
    }

    public float blurAmount
    {
        get { return _blurAmount; }
        set { _blurAmount = value; }
    }
}
