/*
 * Draws an animated arc between the p0 and p2 transforms with the attached LineRenderer. Update
 * places the renderer's points on a quadratic Bezier curve from p0 through middlePoint to p2. Two
 * self-rescheduling LeanTween loops run beside it: ChangeArcWidth moves middlePoint outward from a
 * random spot on the p0–p2 line, and ChangeWidth shrinks the line width. Start must run first,
 * because it sets lineRenderer and teslaLen for those loops.
 */
using UnityEngine;

public class ZCTest : MonoBehaviour
{
    public Transform p0;
    public Transform p2;
    /// <summary>
    /// Control point of the curve. Only the ChangeArcWidth tween writes it, and it keeps its last
    /// value in the pause between tweens.
    /// </summary>
    private Vector3 middlePoint;

    private LineRenderer lineRenderer;

    public Color c1 = Color.yellow;
    public Color c2 = Color.red;
    public int lengthOfLineRenderer = 20;

    /// <summary>
    /// Distance from p0 to p2, measured once in Start. Later movement of either transform does not
    /// update it.
    /// </summary>
    private float teslaLen = 1f;

    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.widthMultiplier = 0.2f;
        // A simple 2 color gradient with a fixed alpha of 1.0f.
        float alpha = 1.0f;
        Gradient gradient = new Gradient();
        gradient.SetKeys(
            new GradientColorKey[] { new GradientColorKey(c1, 0.0f), new GradientColorKey(c2, 1.0f) },
            new GradientAlphaKey[] { new GradientAlphaKey(alpha, 0.0f), new GradientAlphaKey(alpha, 1.0f) }
        );
        lineRenderer.colorGradient = gradient;
        // Sets the point count to match the loop in Update, which writes exactly
        // lengthOfLineRenderer positions.
        lineRenderer.numPositions = lengthOfLineRenderer;

        teslaLen = (p2.position - p0.position).magnitude;

        ChangeWidth();
        ChangeArcWidth();
    }

    //within 360f
    private Vector3 GetRandomDirection()
    {
        var forwardDir = (p2.position - p0.position).normalized;
        var rotAxis = forwardDir;
        var arcDegree = UnityEngine.Random.Range(0 , 360f);
        // Rotates world up about the p0→p2 axis by a random angle, so each arc bulges to a
        // different side around that axis.
        return (Quaternion.AngleAxis(arcDegree, rotAxis) * Vector3.up).normalized;
    }

    void Update()
    {
        var lineRenderer = GetComponent<LineRenderer>();
        float time = Time.time;
        for (int i = 0; i < lengthOfLineRenderer; i++)
        {
            // t runs evenly from 0 to 1, so the first and last points land exactly on p0 and p2.
            // With 20 points, i = 19 gives 19/19 = 1.
            lineRenderer.SetPosition(i, GetPoint(p0.position, middlePoint, p2.position, (float)i / (lengthOfLineRenderer - 1)));
        }
    }

    void ChangeArcWidth()
    {
        var p2Nmlized = (p2.position - p0.position).normalized;
        var margin = 0.1f;
        // The 0.1 margin keeps the bulge from starting right at either end. With teslaLen = 2, the
        // start lies between 0.1 and 1.9 along the line.
        var randLen = UnityEngine.Random.Range(margin, teslaLen - margin);
        var beginPosition = p0.position + p2Nmlized * randLen;

        var maxArcMagnitude = UnityEngine.Random.Range(0.5f, 1f);
        var randDir = GetRandomDirection();

        // Over 0.5 s the bulge grows from 0.1 to a random height between 0.5 and 1. One second
        // later the cycle repeats with a new point and direction, so a new arc starts every 1.5 s.
        LeanTween.value(gameObject, 0.1f, maxArcMagnitude, 0.5f).
        setOnUpdate((float arcValue) =>
        {
            middlePoint = beginPosition + randDir * arcValue;
        }).
        setOnComplete(() =>
        {
            Invoke("ChangeArcWidth", 1f);
        });
    }

    void ChangeWidth()
    {
        // Shrinks the width multiplier from 0.5 to 0 over 0.5 s. It restarts 1 s after finishing,
        // so the line stays invisible during that pause.
        LeanTween.value(gameObject, 0.5f, 0, 0.5f).
            setOnUpdate((float widthMul) =>
            {
                lineRenderer.widthMultiplier = widthMul;
            }).
            setOnComplete(() =>
            {
                Invoke("ChangeWidth", 1f);
            });
    }

    Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        // Standard quadratic Bezier. At t = 0.5 the result is 0.25·p0 + 0.5·p1 + 0.25·p2, so the
        // curve passes halfway toward the control point, not through it.
        t = Mathf.Clamp01(t);
        float u = 1 - t;
        return u * u * p0 + 2 * u * t * p1 + t * t * p2; // (1 - t)^2*p0+(1—t)*2*t*p1+t^2*p2
    }
}
