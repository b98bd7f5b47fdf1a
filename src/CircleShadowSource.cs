/*
 * Builds a four-point shadow polygon for a circle lit by a point light. The circle's two edge
 * points at right angles to the light direction are pushed away from the light far enough to leave
 * the lit area. The reused point list is rewritten in place on each call.
 */
using System.Collections.Generic;
using ClipperLib;
using UnityEngine;


public class CircleShadowSource : LSShadowSource
{
    protected List<IntPoint> _polygon;
    protected float _radius;
    public CircleShadowSource(FLightSourceShadow light, float radius) : base(light)
    {
        _radius = radius;
        // The four points are created once and overwritten on later calls, so callers get the same
        // list instance each time.
        _polygon = new List<IntPoint>(4);
        for (int i = 0; i < 4; i++)
        {
            _polygon.Add(new IntPoint(0L, 0L));
        }
    }

    public override List<IntPoint> GetPolygonShadow()
    {
        Vector2 pos = new Vector2(_x, _y);
        // When the light sits at the circle's centre there is no direction, so the previous
        // polygon is returned unchanged.
        if (_light.lightSource != pos)
        {
            // Angle to the light in radians, turned by -90° so the offset below is perpendicular
            // to the light direction; e.g. a light straight to the right (0°) gives -π/2 and
            // offset (0, -radius).
            float angle = (VectorUtils.Angle(_light.lightSource - pos) * Mathf.PI / 180f) - (Mathf.PI / 2f);
            Vector2 offset = new Vector2(_radius * Mathf.Cos(angle), _radius * Mathf.Sin(angle));
            Vector2 left = pos - offset;
            Vector2 right = pos + offset;

            Vector2 leftOffsetHit = left - _light.lightSource;
            leftOffsetHit.Normalize();
            // Extending by width + height is at least the light's diagonal, so the far point ends
            // past the lit area.
            Vector2 leftHit = left + (leftOffsetHit * (_light.width + _light.height));

            Vector2 rightOffsetHit = right - _light.lightSource;
            rightOffsetHit.Normalize();
            Vector2 rightHit = right + (rightOffsetHit * (_light.width + _light.height));

            // Points run near-left, far-left, far-right, near-right, giving a non-crossing
            // quadrilateral for Clipper.
            _polygon[0] = new IntPoint((double)left.x, (double)left.y);
            _polygon[1] = new IntPoint((double)leftHit.x, (double)leftHit.y);
            _polygon[2] = new IntPoint((double)rightHit.x, (double)rightHit.y);
            _polygon[3] = new IntPoint((double)right.x, (double)right.y);

        }
        return _polygon;
    }
}
