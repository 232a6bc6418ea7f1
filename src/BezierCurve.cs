/*
 * Builds a cubic Bezier path between two points, with control points that bow it sideways and
 * vertically, and samples points along it by parameter.
 */
using UnityEngine;

class BezierCurve
{
    readonly Vector3[] _p = new Vector3[4];

    public void Init(Vector3 from, Vector3 to) 
    {
        _p[0] = from;
        // The first control point sits 0.2 units past the start toward the target and slightly
        // down; the second sits 1 unit beyond the end on the start's side and slightly up.
        _p[1] = from + (from.x < to.x ? Vector3.right * 0.2f : Vector3.left * 0.2f) + Vector3.down * 0.1f;
        _p[2] = to + (from.x > to.x ? Vector3.right * 1f : Vector3.left * 1f) + Vector3.up * 0.3f;
        _p[3] = to;
    }

    /* t is a value that goes from 0 to 1 */
    public Vector3 GetPointAtTime(float t) 
    {
        float u = 1 - t;
        float tt = t * t;
        float uu = u * u;
        float uuu = uu * u;
        float ttt = tt * t;
        // At t = 0.5 each end point weighs 0.125 and each control point weighs 0.375.
        return (uuu * _p[0]) + 3.0f * uu * t * _p[1] + 3.0f * u * tt *  _p[2] + ttt * _p[3];
    }
}
