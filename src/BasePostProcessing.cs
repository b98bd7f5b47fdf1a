using UnityEngine;

/// <summary>
/// A camera image effect: the shader drawn with mat gets amplitude, the centre and the radii as
/// fractions of the screen. The drawing is the renderer's (left to the engine stand-in). An effect
/// tweens its values and, when its tween ends, clears its shared instance and removes itself.
/// </summary>
public class BasePostProcessing : MonoBehaviour
{
    protected Material mat;
    protected GoTween _tween;
    protected float _amplitude;
    protected float _centerX = 0.5f;
    protected float _centerY = 0.5f;
    protected float _radiusX = 0.5f;
    protected float _radiusY = 0.5f;

    public float amplitude
    {
        get { return _amplitude; }
        set { _amplitude = value; }
    }

    public float centerX
    {
        get { return _centerX; }
        set { _centerX = value; }
    }

    public float centerY
    {
        get { return _centerY; }
        set { _centerY = value; }
    }

    public float radiusX
    {
        get { return _radiusX; }
        set { _radiusX = value; }
    }

    public float radiusY
    {
        get { return _radiusY; }
        set { _radiusY = value; }
    }

    /// <summary>
    /// Returns the shared instance of T, made (on Futile's object, which holds the camera) when there
    /// is none or it has ended. newInstance makes a new one, which becomes the shared one.
    /// </summary>
    protected static BasePostProcessing Get<T>(bool newInstance, ref BasePostProcessing postProcessing) where T : BasePostProcessing
    {
        if (newInstance || postProcessing == null)
        {
            postProcessing = Futile.instance.gameObject.AddComponent<T>();
        }
        return postProcessing;
    }

    protected virtual void CancelTweens()
    {
        if (_tween != null)
        {
            _tween.destroy();
            _tween = null;
        }
    }

    protected virtual void DestroyStaticInstance()
    {
    }

    protected void HandleComplete(AbstractGoTween tween)
    {
        _tween = null;
        CancelTweens();
        DestroyStaticInstance();
        Destroy(this);
    }

    public void SetAmplitude(float value)
    {
        amplitude = value;
    }

    /// <summary>
    /// Futile's origin is the screen centre; the shader's centre runs 0..1 from the bottom left.
    /// </summary>
    protected void SetCenter(Vector2 center)
    {
        centerX = (center.x + Futile.screen.halfWidth) / Futile.screen.width;
        centerY = (center.y + Futile.screen.halfHeight) / Futile.screen.height;
    }
}
