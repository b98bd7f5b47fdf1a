using System;
using UnityEngine;

/// <summary>
/// Geometry tests in Unity's 2D space, used to decide whether a circle touches a segment or a
/// polygon.
/// </summary>
public static class WTUtils
{
  /// <summary>
  /// Returns true if the line segment from segPointA to segPointB intersects with the circle at circlePos with radius circleRadius
  /// </summary>
  /// <param name="circlePos">Center of the circle</param>
  /// <param name="circleRadius">Radius of the circle</param>
  /// <param name="segPointA">Point A</param>
  /// <param name="segPointB">Point B</param>
  /// <returns>True, if intersects</returns>
  public static bool IntersectCircleLineSegment(Vector2 circlePos, float circleRadius, Vector2 segPointA, Vector2 segPointB)
  {
      Vector2 pointP;

      // top is determined by higher y value
      Vector2 top = segPointA.y > segPointB.y ? segPointA : segPointB;

      //Line segment recenter
      Vector2 lineSeg = segPointB - segPointA;
      // Moving the circle into the segment's frame so that A is the origin and the projection
      // below is measured from A.
      Vector2 circleRecenter = circlePos - segPointA;

      /* First find point closest to circle on infinte line
          * Find a point P on an infinite line created by segment 'ab' that creates a perpendicular
          * intersection with the center of circle 'c'
          * 
          * https://forum.unity.com/threads/how-do-i-find-the-closest-point-on-a-line.340058/ 
          */

      float dot = Vector2.Dot(circleRecenter, lineSeg.normalized);

      // http://www.mathopenref.com/coordpointdist.html 
      // If P is beyond segment AB, then distance from circle to line 
      // is distance from circle to nearest endpoint (A or B)
      if (dot < 0)
      {
          // A projection before A means A is the nearest point of the segment.
          pointP = segPointA;
      }
      else if (dot > lineSeg.magnitude)
      {
          pointP = segPointB;
      }
      else
      {
          // For A=(0,0), B=(10,0) and a circle at (4,3), dot is 4 and P is (4,0), so the distance
          // is 3.
          pointP = segPointA + (dot * lineSeg.normalized);
      }

      float distToClosest = (circlePos - pointP).magnitude;

      // Closest point is the top endpoint
      if (top.Equals(pointP))
      {
          // When the nearest point is the higher endpoint, the test is strict, so a circle that
          // only grazes that endpoint does not count as touching.
          if (distToClosest < circleRadius)
          {
              return true;
          }
      }

      //not edge case
      else if (distToClosest <= circleRadius)
      {
          return true;
      }

      return false;
  }

  /// <summary>
  /// Vertices are taken in order as a closed loop, so the last vertex joins back to the first. An
  /// empty array returns false.
  /// </summary>
  public static bool IntersectCirclePolygon(Vector2 circlePos, float circleRadius, Vector2[] polygonVertices)
  {
      for (int n = 0; n < polygonVertices.Length; ++n)
      {
          if (IntersectCircleLineSegment(circlePos, circleRadius, polygonVertices[n], polygonVertices[(n + 1) % polygonVertices.Length]))
          {
              return true;
          }
      }

      //Secondary check for the circle being entirely inside a polygon
      Vector2 pos = circlePos;
      // The ray ends at x = 10000, so polygons reaching past that x can give a wrong inside
      // result.
      Vector2 line = new Vector2(10000, circlePos.y);
      float intersectionCount = 0;

      for (int n = 0; n < polygonVertices.Length; ++n)
      {
          Vector2 a = polygonVertices[n];
          Vector2 b = polygonVertices[(n + 1) % polygonVertices.Length];

          // Horizontal edges are skipped, because the ray is horizontal and would run along them
          // rather than cross them.
          if (a.y == b.y)
          {
              //Special case, intersecting with polygon line that is perfectly horizontal
              continue;
          }
          // An edge counts only if it spans the ray's y with one end strictly above, so a vertex
          // level with the centre is counted once, by one of its two edges.
          else if ((a.y > pos.y) != (b.y > pos.y) && IntersectLineSegments(pos, line, polygonVertices[n], polygonVertices[(n + 1) % polygonVertices.Length]))
          {
              intersectionCount += 1;
              continue;
          }
      }

      // An odd number of crossings means the circle's center lies inside the polygon, which
      // catches circles with no edge contact.
      return intersectionCount % 2 == 1;
  }

  /// <summary>
  /// Tests segment p0-p1 against segment p2-p3 using the parametric form. Touching at an endpoint
  /// counts as an intersection.
  /// </summary>
  public static bool IntersectLineSegments(Vector2 p0, Vector2 p1, Vector2 p2, Vector2 p3)
  {
      Vector2 s1 = p1 - p0;
      Vector2 s2 = p3 - p2;

      float denom = (-s2.x * s1.y + s1.x * s2.y);
      // A zero denominator means the segments are parallel or collinear, and overlapping collinear
      // segments also return false.
      if (denom == 0)
      {
          return false;
      }

      float s = (-s1.y * (p0.x - p2.x) + s1.x * (p0.y - p2.y)) / denom;
      float t = (s2.x * (p0.y - p2.y) - s2.y * (p0.x - p2.x)) / denom;

      // s and t are positions along each segment, and both must lie in [0,1] for the crossing to
      // fall within both segments.
      return s >= 0 && s <= 1 && t >= 0 && t <= 1;
  }
}
