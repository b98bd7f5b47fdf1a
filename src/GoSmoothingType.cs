/// <summary>
/// Interpolation choices: linear Lerp or spherical Slerp smoothing.
/// </summary>
public enum GoSmoothingType
{
    Lerp,
    Slerp
}
