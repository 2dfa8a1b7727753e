// Stand-in for the Unify community wiki script Interpolate.cs (global namespace): Catmull-Rom
// splines through a list of points, as an enumeration of points along the curve.
using System.Collections.Generic;
using UnityEngine;

public class Interpolate
{
    /// <summary>
    /// The spline through the nodes' positions, read as the enumeration goes.
    /// </summary>
    public static IEnumerable<Vector3> NewCatmullRom(Transform[] nodes, int slices, bool loop)
    {
        return NewCatmullRom(delegate(int i) { return nodes[i].position; }, nodes.Length, slices, loop);
    }

    public static IEnumerable<Vector3> NewCatmullRom(Vector3[] points, int slices, bool loop)
    {
        return NewCatmullRom(delegate(int i) { return points[i]; }, points.Length, slices, loop);
    }

    /// <summary>
    /// Yields the first point, then for each segment `slices` points ending on its end point.
    /// Without loop the ends repeat their end points as outer control points; with loop the
    /// curve runs on around the closed ring without end.
    /// </summary>
    static IEnumerable<Vector3> NewCatmullRom(System.Func<int, Vector3> point, int count, int slices, bool loop)
    {
        if (count < 2)
        {
            yield break;
        }
        yield return point(0);
        int last = count - 1;
        for (int current = 0; loop || current < last; current = loop ? (current + 1) % count : current + 1)
        {
            int prev = loop ? (current + count - 1) % count : System.Math.Max(current - 1, 0);
            int next = loop ? (current + 1) % count : current + 1;
            int after = loop ? (current + 2) % count : System.Math.Min(current + 2, last);
            for (int step = 1; step <= slices; step++)
            {
                yield return CatmullRom(point(prev), point(current), point(next), point(after), (float)step / slices);
            }
        }
    }

    /// <summary>
    /// The point at t in [0, 1] on the segment from p1 to p2 with outer controls p0 and p3.
    /// </summary>
    static Vector3 CatmullRom(Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t)
    {
        float t2 = t * t;
        float t3 = t2 * t;
        return (p1 * 2f
            + (p2 - p0) * t
            + (p0 * 2f - p1 * 5f + p2 * 4f - p3) * t2
            + (p1 * 3f - p0 - p2 * 3f + p3) * t3) * 0.5f;
    }
}
