using UnityEngine;

/// <summary>
/// Shock wave: a ring grows from the centre to radius (a fraction of the screen) while its
/// amplitude dies out, then the effect ends.
/// </summary>
public class WaveExploPostProcessing : BasePostProcessing
{
    private static BasePostProcessing _postProcessing;

    private void Awake()
    {
        mat = new Material(Shader.Find("Custom/WaveExplo"));
    }

    protected override void DestroyStaticInstance()
    {
        _postProcessing = null;
    }

    public static WaveExploPostProcessing Get(bool newInstance = false)
    {
        return BasePostProcessing.Get<WaveExploPostProcessing>(newInstance, ref _postProcessing) as WaveExploPostProcessing;
    }

    public void StartIt(Vector2 center, float amplitudeP = 0.02f, float durationP = 0.6f, float radius = 0.5f)
    {
        CancelTweens();
        SetCenter(center);
        amplitude = amplitudeP;
        radiusX = 0f;
        radiusY = 0f;
        GoTweenConfig goTweenConfig = new GoTweenConfig().floatProp("radiusX", radius, false).floatProp("radiusY", radius, false).floatProp("amplitude", 0f, false);
        goTweenConfig.easeType = GoEaseType.ExpoOut;
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(this, durationP, goTweenConfig);
    }
}
