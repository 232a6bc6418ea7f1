using UnityEngine;

/// <summary>
/// A Hermite curve through four points, the 3D counterpart of LocalSpline: the end points count
/// twice, so t 0 gives the first point, t 1 the last, and each third of t spans one pair of points.
/// </summary>
internal class Spline
{
    private readonly Vector3[] _points = new Vector3[4];

    public void SetPoint(int idx, Vector3 point)
    {
        _points[idx] = point;
    }

    public Vector3 GetHermite(float t)
    {
        if (t <= 0f) return _points[0];
        if (t >= 1f) return _points[3];

        // E.g. t 0.42 falls in segment 1 (points 1 to 2) with local t 0.26.
        var seg = (int)(t * 3);
        t = t * 3 - seg;
        var p0 = _points[System.Math.Max(seg - 1, 0)];
        var p1 = _points[seg];
        var p2 = _points[seg + 1];
        var p3 = _points[System.Math.Min(seg + 2, 3)];

        var t2 = t * t;
        var t3 = t2 * t;
        // Each tangent is half the span between the neighbours of its point.
        return (2f * t3 - 3f * t2 + 1f) * p1 + (-2f * t3 + 3f * t2) * p2
            + (t3 - 2f * t2 + t) * 0.5f * (p2 - p0) + (t3 - t2) * 0.5f * (p3 - p1);
    }
}
