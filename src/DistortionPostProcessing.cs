using UnityEngine;

/// <summary>
/// Whole-screen distortion around a centre, used by the page transitions.
/// </summary>
public class DistortionPostProcessing : BasePostProcessing
{
    private static BasePostProcessing _postProcessing;

    private void Awake()
    {
        mat = new Material(Shader.Find("Custom/Distortion"));
    }

    protected override void DestroyStaticInstance()
    {
        _postProcessing = null;
    }

    public static DistortionPostProcessing Get(bool newInstance = false)
    {
        return BasePostProcessing.Get<DistortionPostProcessing>(newInstance, ref _postProcessing) as DistortionPostProcessing;
    }

    /// <summary>
    /// Tweens amplitude to amplitudeP. The effect ends with the tween only when endOnComplete is
    /// set; otherwise it holds that amplitude until told otherwise.
    /// </summary>
    public void GoTo(bool endOnComplete, Vector2 center, float amplitudeP, float duration, GoEaseType easeType)
    {
        CancelTweens();
        SetCenter(center);
        GoTweenConfig goTweenConfig = new GoTweenConfig();
        goTweenConfig.floatProp("amplitude", amplitudeP, false);
        goTweenConfig.easeType = easeType;
        if (endOnComplete)
        {
            goTweenConfig.onComplete(HandleComplete);
        }
        _tween = Go.to(this, duration, goTweenConfig);
    }

    /// <summary>
    /// Swings amplitude from 0 to ±amplitudeP once per period for durationP, then ends.
    /// </summary>
    public void StartIt(Vector2 center, float amplitudeP = 0.04f, float durationP = 0.5f, float period = 0.2f)
    {
        CancelTweens();
        SetCenter(center);
        amplitude = 0f;
        GoTweenConfig goTweenConfig = new GoTweenConfig().oscillateFloatProp("amplitude", amplitudeP, period, true, 1);
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(this, durationP, goTweenConfig);
    }
}
