/*
 * Draws a rainbow stroke that extends frame by frame along a large circle from the left side of
 * the screen to the right, then fades out. The colour bands are borders stacked above and below a
 * green centre line. Each update advances the angle by speed times frame time and extends the line
 * to the new point.
 */
using UnityEngine;

public class RainBowFx : FContainer
{
    public static float bandWidth = 4.0f;

    protected float _angle;
    protected float _angleSpeed;
    protected Vector2 _center;
    protected Vector2 _currentPos;
    protected FDrawingSprite _draw;
    protected float _endAngle;
    protected bool _particles;
    protected float _radius;
    protected float _startAngle;
    protected static float MAX_TIME = 1.0f / 30.0f;

    public RainBowFx(float duration, float opacity, bool particles = false)
    {
        _particles = particles;

        // The centre is placed below the screen so that the radius is the sum of both
        // half-dimensions.
        _center = new Vector2(0.0f, -Futile.screen.halfHeight - Futile.screen.halfWidth);
        _radius = -_center.y;

        // x is the cosine where the arc passes just beyond the side edge: half the width plus four
        // bands. If x is 1 or more, a full half circle is drawn. Example on 640×960: radius 800, x
        // = 336 / 800 = 0.42, end ≈ 1.137 rad, start ≈ 2.004 rad.
        float x = (Futile.screen.halfWidth + bandWidth * 4.0f) / _radius;
        if (x >= 1.0f)
        {
            _startAngle = Mathf.PI;
            _endAngle = 0.0f;
        }
        else
        {
            _endAngle = Mathf.Acos(x);
            _startAngle = Mathf.PI - _endAngle;
        }

        _angle = _startAngle;
        // The speed is negative because the end angle is smaller than the start angle. The sweep
        // takes duration seconds when frames are no longer than 1/30 s.
        _angleSpeed = (_endAngle - _startAngle) / duration;

        UpdateCurrentPos();
        // Shifts the centre by half the start point's height, so the arc spans equally above and
        // below y = 0. In the example, the start y ≈ -74, the centre rises by 37, and the arc runs
        // from -37 at its ends to +37 at its peak.
        _center.y += -_currentPos.y * 0.5f;
        UpdateCurrentPos();

        _draw = new FDrawingSprite("Atlases/bg0_White");
        AddChild(_draw);

        bool antiAlias = false;
        _draw.SetLineThickness(bandWidth);
        _draw.SetLineColor(new Color(0.0f, 1.0f, 0.0f, opacity));
        _draw.PushTopBorder(bandWidth, new Color(1.0f, 1.0f, 0.0f, opacity), antiAlias);
        _draw.PushTopBorder(bandWidth, new Color(1.0f, 0.5f, 0.0f, opacity), antiAlias);
        _draw.PushTopBorder(bandWidth, new Color(1.0f, 0.0f, 0.0f, opacity), antiAlias);
        _draw.PushTopBorder(2.0f, new Color(1.0f, 0.0f, 0.0f, 0.0f), true);
        _draw.PushBottomBorder(bandWidth, new Color(0.0f, 0.25f, 1.0f, opacity), antiAlias);
        _draw.PushBottomBorder(bandWidth, new Color(0.5f, 0.0f, 1.0f, opacity), antiAlias);
        _draw.PushBottomBorder(2.0f, new Color(0.5f, 0.0f, 1.0f, 0.0f), true);

        _draw.MoveTo(_currentPos.x, _currentPos.y);
    }

    public override void HandleAddedToStage()
    {
        Futile.instance.SignalUpdate += HandleUpdate;

        base.HandleAddedToStage();
    }

    public override void HandleRemovedFromStage()
    {
        Futile.instance.SignalUpdate -= HandleUpdate;

        base.HandleRemovedFromStage();
    }

    protected void HandleUpdate()
    {
        float deltaTime = Time.deltaTime;
        // The frame-time cap means one slow frame advances the arc by no more than a 1/30-second
        // step.
        if (deltaTime > MAX_TIME) deltaTime = MAX_TIME;

        _angle += _angleSpeed * deltaTime;

        UpdateCurrentPos();
        _draw.LineTo(_currentPos.x, _currentPos.y);

        if (_particles)
        {
            FxParticles.Stars(_currentPos, 10, 30.0f, Color.white, FxParticles.COLOR_ZERO, 2.0f, false);
        }

        // Stops once the angle reaches the end, which the last step may pass by up to one frame's
        // advance.
        if (_angle <= _endAngle)
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
            FxUtils.FadeOut(this, 0.5f, true);
        }
    }

    protected void UpdateCurrentPos()
    {
        _currentPos.x = _center.x + _radius * Mathf.Cos(_angle);
        _currentPos.y = _center.y + _radius * Mathf.Sin(_angle);
    }
}
