using UnityEngine;

/// <summary>
/// A blow at a point: the amplitude starts full and dies out over the duration, then the effect ends.
/// </summary>
public class ImpactPostProcessing : BasePostProcessing
{
    private static BasePostProcessing _postProcessing;

    private void Awake()
    {
        mat = new Material(Shader.Find("Custom/Impact"));
    }

    protected override void DestroyStaticInstance()
    {
        _postProcessing = null;
    }

    public static ImpactPostProcessing Get(bool newInstance = false)
    {
        return BasePostProcessing.Get<ImpactPostProcessing>(newInstance, ref _postProcessing) as ImpactPostProcessing;
    }

    public void StartIt(Vector2 center, float amplitudeP = 0.05f, float durationP = 0.4f)
    {
        CancelTweens();
        SetCenter(center);
        amplitude = amplitudeP;
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("amplitude", 0f, false);
        goTweenConfig.easeType = GoEaseType.ExpoOut;
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(this, durationP, goTweenConfig);
    }
}
