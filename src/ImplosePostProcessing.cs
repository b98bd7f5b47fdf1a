/*
 * Drives a screen distortion effect built on the "Custom/Implose" shader. Three entry points each
 * cancel running tweens first, then animate amplitude. StartIt gives a short oscillating pulse,
 * GrowIt a slow shaking growth and BackZero an elastic return to zero. Positions arrive in screen
 * coordinates centred on the origin and are stored normalized to 0..1 of the screen size. One
 * shared instance is fetched through Get and released through DestroyStaticInstance.
 */
using FUtilityMethod;
using UnityEngine;

public class ImplosePostProcessing : BasePostProcessing
{
    private ShakeFloatUtil _growShakeFloat;
    private static BasePostProcessing _postProcessing;

    public ImplosePostProcessing()
    {
    }

    private void Awake()
    {
        mat = new Material(Shader.Find("Custom/Implose"));
    }

    public void BackZero(float duration = 1f)
    {
        CancelTweens();
        GoTweenConfig goTweenConfig = new GoTweenConfig();
        goTweenConfig.floatProp("amplitude", 0f, false);
        goTweenConfig.easeType = GoEaseType.ElasticOut;
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(this, duration, goTweenConfig);
    }

    protected override void CancelTweens()
    {
        // The shake helper is stopped and dropped before the base tweens are cancelled, so it
        // cannot keep driving SetAmplitude once a new effect starts.
        if (_growShakeFloat != null)
        {
            _growShakeFloat.Stop();
            _growShakeFloat = null;
        }
        base.CancelTweens();
    }

    protected override void DestroyStaticInstance()
    {
        _postProcessing = null;
    }

    public static ImplosePostProcessing Get(bool newInstance = false)
    {
        return BasePostProcessing.Get<ImplosePostProcessing>(newInstance, ref _postProcessing) as ImplosePostProcessing;
    }

    public void GrowIt(Vector2 center, float amplitudeMax = 0.1f, float shakeMax = 0.01f, float duration = 20f)
    {
        CancelTweens();
        // Maps origin-centred coordinates to 0..1: on an 800-wide screen, x = 0 gives 0.5 and x =
        // 200 gives 0.75.
        centerX = (center.x + Futile.screen.halfWidth) / Futile.screen.width;
        centerY = (center.y + Futile.screen.halfHeight) / Futile.screen.height;
        // The radius reaches the farther screen edge: x = 200 on an 800-wide screen gives max(200,
        // 600) / 800 = 0.75.
        radiusX = Mathf.Max(Futile.screen.halfWidth - center.x, center.x + Futile.screen.halfWidth) / Futile.screen.width;
        radiusY = Mathf.Max(Futile.screen.halfHeight - center.y, center.y + Futile.screen.halfHeight) / Futile.screen.height;
        amplitude = 0f;
        // The tween animates the helper's centerValue and shakeAmplitude rather than amplitude
        // itself; the helper is given SetAmplitude as its callback and is started by Go.
        _growShakeFloat = new ShakeFloatUtil(SetAmplitude);
        _growShakeFloat.centerValue = 0f;
        _growShakeFloat.shakeAmplitude = 0f;
        GoTweenConfig goTweenConfig = new GoTweenConfig();
        goTweenConfig.floatProp("centerValue", amplitudeMax, false);
        goTweenConfig.floatProp("shakeAmplitude", shakeMax, false);
        goTweenConfig.easeType = GoEaseType.ExpoOut;
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(_growShakeFloat, duration, goTweenConfig);
        _growShakeFloat.Go();
    }

    public void StartIt(Vector2 center, float amplitudeP = 0.04f, float durationP = 0.5f, 
        float radiusX = float.MaxValue, float radiusY = float.MaxValue, float period = 0.2f)
    {
        CancelTweens();
        centerX = (center.x + Futile.screen.halfWidth) / Futile.screen.width;
        centerY = (center.y + Futile.screen.halfHeight) / Futile.screen.height;
        // float.MaxValue marks an omitted radius, which then defaults to half the screen in pixels
        // before normalizing; 800 wide gives 400 / 800 = 0.5.
        if (radiusX == float.MaxValue)
        {
            radiusX = Futile.screen.width * 0.5f;
        }
        if (radiusY == float.MaxValue)
        {
            radiusY = Futile.screen.height * 0.5f;
        }
        this.radiusX = radiusX / Futile.screen.width;
        this.radiusY = radiusY / Futile.screen.height;
        amplitude = 0f;
        GoTweenConfig goTweenConfig = new GoTweenConfig().oscillateFloatProp("amplitude", amplitudeP, period,
            true, 1);
        goTweenConfig.onComplete(HandleComplete);
        _tween = Go.to(this, durationP, goTweenConfig);
    }
}
