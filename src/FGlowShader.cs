using UnityEngine;

/// <summary>
/// Glow around the sprite's outline, glowAmount wide, in glowColor (both tweened by name). The
/// pass itself is the renderer's.
/// </summary>
public class FGlowShader : FShader
{
    protected float _glowAmount;
    protected Color _glowColor;

    public FGlowShader(float glowAmount, Color glowColor) : base("Glow")
    {
        _glowAmount = glowAmount;
        _glowColor = glowColor;
    }

    public float glowAmount
    {
        get { return _glowAmount; }
        set { _glowAmount = value; }
    }

    public Color glowColor
    {
        get { return _glowColor; }
        set { _glowColor = value; }
    }
}
