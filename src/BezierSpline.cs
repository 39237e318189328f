using UnityEngine;

/// <summary>
/// A chain of cubic Bezier curves: points holds 3n + 1 control points in local space, each curve
/// sharing its last point with the next one's first. t runs from 0 to 1 over the whole chain.
/// </summary>
public class BezierSpline : MonoBehaviour
{
    public Vector3[] points;

    public void Reset()
    {
        // Default of one curve, four points along local x.
        points = new Vector3[] {
            new Vector3(1f, 0f, 0f),
            new Vector3(2f, 0f, 0f),
            new Vector3(3f, 0f, 0f),
            new Vector3(4f, 0f, 0f)
        };
    }

    public Vector3 GetPoint(float t)
    {
        int i = CurveStart(ref t);
        return transform.TransformPoint(Bezier.GetPoint(points[i], points[i + 1], points[i + 2], points[i + 3], t));
    }

    public Vector3 GetDirection(float t)
    {
        int i = CurveStart(ref t);
        // Subtracting position keeps rotation and scale but drops translation, as in BezierCurve.
        Vector3 velocity = transform.TransformPoint(Bezier.GetFirstDerivative(points[i], points[i + 1], points[i + 2], points[i + 3], t)) - transform.position;
        return velocity.normalized;
    }

    /// <summary>
    /// Turns t over the whole chain into the index of its curve's first point and t within that
    /// curve. Each curve gets an equal share: with two curves, 0.75 is the middle of the second.
    /// </summary>
    int CurveStart(ref float t)
    {
        int curveCount = (points.Length - 1) / 3;
        int i;
        if (t >= 1f)
        {
            t = 1f;
            i = curveCount - 1;
        }
        else
        {
            t = Mathf.Clamp01(t) * curveCount;
            i = (int)t;
            t -= i;
        }
        return i * 3;
    }
}
