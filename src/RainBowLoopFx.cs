/*
 * Draws a rainbow stroke that starts far outside the screen, spirals in to a small radius and back
 * out, turning 540 degrees about the container origin from a random start angle, and then fades
 * out. The colour bands are borders stacked on either side of a green centre line.
 */
using UnityEngine;

public class RainBowLoopFx : FContainer
{
    public static float HALF_TOTAL_ANGLE = TOTAL_ANGLE * 0.5f;
    public static float MIN_RADIUS = 50.0f;
    public static float TOTAL_ANGLE = 3.0f * 2.0f * Mathf.PI / 2.0f;   // (3 * 2 * 180 / 2 = 540 degrees)

    protected float _angle;
    protected float _angleSpeed;
    protected Vector2 _center;
    protected FDrawingSprite _draw;
    protected float _radius;
    /// <summary>
    /// Start radius is 1.5 times the larger half-dimension plus 100. On a 640×960 screen that gives
    /// 820.
    /// </summary>
    protected float _radiusMax = Mathf.Max(Futile.screen.halfWidth, Futile.screen.halfHeight) * 1.5f + 2.0f * MIN_RADIUS;
    protected float _radiusMin;
    protected float _startAngle = RXRandom.Range(0.0f, 2.0f * Mathf.PI);
    protected static float MAX_TIME = 1.0f / 30.0f;

    public RainBowLoopFx(float duration, float opacity)
    {
        // The 540-degree sweep takes duration seconds when frames are no longer than 1/30 s.
        this._angleSpeed = TOTAL_ANGLE / duration;

        this._draw = new FDrawingSprite("Atlases/bg0_White");
        this.AddChild(_draw);

        float width = 4.0f;
        bool antiAlias = false;
        this._draw.SetLineThickness(width);
        this._draw.SetLineColor(new Color(0.0f, 1.0f, 0.0f, opacity));
        this._draw.PushBottomBorder(width, new Color(1.0f, 1.0f, 0.0f, opacity), antiAlias);
        this._draw.PushBottomBorder(width, new Color(1.0f, 0.5f, 0.0f, opacity), antiAlias);
        this._draw.PushBottomBorder(width, new Color(1.0f, 0.0f, 0.0f, opacity), antiAlias);
        this._draw.PushBottomBorder(2.0f, new Color(1.0f, 0.0f, 0.0f, 0.0f), true);
        this._draw.PushTopBorder(width, new Color(0.0f, 0.25f, 1.0f, opacity), antiAlias);
        this._draw.PushTopBorder(width, new Color(0.5f, 0.0f, 1.0f, opacity), antiAlias);
        this._draw.PushTopBorder(2.0f, new Color(0.5f, 0.0f, 1.0f, 0.0f), true);

        this._radiusMin = MIN_RADIUS;
        this._center.x = 0;
        this._center.y = 0;

        this._radius = this._radiusMax;

        // _angle is still 0 here, so the line starts at maximum radius on the random start angle.
        this._draw.MoveTo(this._center.x + this._radius * Mathf.Cos(_startAngle + _angle), this._center.y + this._radius * Mathf.Sin(_startAngle + _angle));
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
        if (deltaTime > MAX_TIME) deltaTime = MAX_TIME;

        _angle += _angleSpeed * deltaTime;

        // The radius follows (1 - sin(π·angle/TOTAL_ANGLE))^5 between max and min. It is at max at
        // the start and end, and at min halfway through. At a quarter of the sweep the factor is
        // 0.293^5 ≈ 0.0022, so the radius is about 50 + 770 × 0.0022 ≈ 51.7.
        this._radius = this._radiusMin + (this._radiusMax - this._radiusMin) * Mathf.Pow(1.0f - Mathf.Sin(Mathf.PI * this._angle / TOTAL_ANGLE), 5.0f);
        this._draw.LineTo(this._center.x + this._radius * Mathf.Cos(this._startAngle + this._angle), this._center.y + this._radius * Mathf.Sin(this._startAngle + this._angle));

        if (this._angle >= TOTAL_ANGLE)
        {
            Futile.instance.SignalUpdate -= HandleUpdate;
            FxUtils.FadeOut(this, 0.5f, true);
        }
    }
}
