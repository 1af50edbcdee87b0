/*
 * Answers geometry queries on an area made of closed loops, the first outer and the rest holes.
 * Each query walks every loop's sides from Edges, so the even-odd test in PointInside needs no
 * special case for holes: a point in a hole counts as outside.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A walkable area: an outer loop of points and holes cut out of it.
/// </summary>
public class Polygon
{
    private List<List<Vector2>> loops = new List<List<Vector2>>();

    public Polygon(List<Vector2> outer, List<List<Vector2>> holes)
    {
        loops.Add(outer);
        loops.AddRange(holes);
    }

    private IEnumerable<Vector2[]> Edges()
    {
        foreach (var loop in loops)
        {
            for (int i = 0; i < loop.Count; i++)
            {
                // The modulo closes each loop: with three points, i = 2 gives the side from the
                // last point back to the first.
                yield return new[] { loop[i], loop[(i + 1) % loop.Count] };
            }
        }
    }

    public bool PointInside(Vector2 point)
    {
        bool inside = false;
        foreach (var edge in Edges())
        {
            Vector2 a = edge[0], b = edge[1];
            // Flips once for each side that a ray towards +x crosses; horizontal sides fail the
            // straddle test, so b.y - a.y is never zero here.
            if ((a.y > point.y) != (b.y > point.y) && point.x < (b.x - a.x) * (point.y - a.y) / (b.y - a.y) + a.x)
            {
                inside = !inside;
            }
        }
        return inside;
    }

    /// <summary>
    /// The nearest point of the boundary, moved offset inwards.
    /// </summary>
    public Vector2 PointOnEdgeClosest(Vector2 point, float offset)
    {
        Vector2 closest = point, normal = Vector2.zero;
        float best = float.PositiveInfinity;
        foreach (var edge in Edges())
        {
            Vector2 onEdge = ClosestOnSegment(point, edge[0], edge[1]);
            float distance = Vector2.Distance(point, onEdge);
            if (distance < best)
            {
                best = distance;
                closest = onEdge;
                Vector2 along = edge[1] - edge[0];
                normal = new Vector2(-along.y, along.x).normalized;
            }
        }

        // Which side the normal points to depends on the loop's winding; a probe a thousandth
        // along it decides whether to flip it inwards.
        if (!PointInside(closest + normal * 0.001f))
        {
            normal = -normal;
        }
        return closest + normal * offset;
    }

    /// <summary>
    /// Whether the straight line between the points stays inside: it crosses no edge and its middle is inside.
    /// </summary>
    public bool LineInside(Vector2 start, Vector2 end)
    {
        foreach (var edge in Edges())
        {
            if (Crosses(start, end, edge[0], edge[1]))
            {
                return false;
            }
        }

        Vector2 middle = (start + end) * 0.5f;
        // Crosses ignores touching, so a chord between two corners can run outside unnoticed; the
        // midpoint check catches that.
        return PointInside(middle) || OnBoundary(middle);
    }

    private bool OnBoundary(Vector2 point)
    {
        foreach (var edge in Edges())
        {
            if (Vector2.Distance(point, ClosestOnSegment(point, edge[0], edge[1])) < 0.001f)
            {
                return true;
            }
        }
        return false;
    }

    private static Vector2 ClosestOnSegment(Vector2 point, Vector2 a, Vector2 b)
    {
        Vector2 ab = b - a;
        // a=(0,0), b=(2,0), point (3,1): t = 6/4 = 1.5, clamped to 1, giving (2,0); a zero-length
        // side gives a.
        float t = ab.sqrMagnitude > 0f ? Mathf.Clamp01(Vector2.Dot(point - a, ab) / ab.sqrMagnitude) : 0f;
        return a + ab * t;
    }

    private static float Cross(Vector2 a, Vector2 b)
    {
        return a.x * b.y - a.y * b.x;
    }

    private static bool Crosses(Vector2 p1, Vector2 p2, Vector2 q1, Vector2 q2)
    {
        const float epsilon = 1e-6f;
        float d1 = Cross(q2 - q1, p1 - q1), d2 = Cross(q2 - q1, p2 - q1);
        float d3 = Cross(p2 - p1, q1 - p1), d4 = Cross(p2 - p1, q2 - p1);
        // Each segment's ends must lie strictly on opposite sides of the other's line, so shared
        // endpoints and collinear overlaps are not crossings.
        return ((d1 > epsilon && d2 < -epsilon) || (d1 < -epsilon && d2 > epsilon))
            && ((d3 > epsilon && d4 < -epsilon) || (d3 < -epsilon && d4 > epsilon));
    }
}
