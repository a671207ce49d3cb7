/*
 * Draws one short-lived lightning arc with a LineRenderer, shaped as a quadratic Bézier curve from
 * a source transform to a fixed point. Discharge sets the endpoints, picks a random bend point
 * beside the straight line and starts two half-second tweens, one pushing the bend outward and one
 * shrinking the width to zero. Update redraws the curve every frame while discharge is true, and a
 * 0.5 s timer clears that flag. Start must run before Discharge because the width tween writes to
 * lineRenderer.
 */
using System;
using UnityEngine;

public class Single_Electric_Line : MonoBehaviour
{
    LineRenderer lineRenderer;
    int resolution = 20;
    float length = 1;
    bool discharge;
    Transform source;
    Vector3 destination;
    Vector3 middlePoint;
    Vector3 mainDir;

    // Use this for initialization
    void Start()
    {
        lineRenderer = GetComponent<LineRenderer>();
        lineRenderer.widthMultiplier = 0.2f;
        lineRenderer.numPositions = resolution;

        for (int i = 0; i < resolution; i++)
        {
            // All points at the origin collapse the line to a single point before the first
            // discharge.
            lineRenderer.SetPosition(i, Vector3.zero);
        }
    }

    public void Discharge(Transform source, Vector3 destination)
    {
        this.destination = destination;
        this.source = source;
        discharge = true;
        Vector3 bothPointsSub = destination - source.position;
        length = bothPointsSub.magnitude;
        mainDir = bothPointsSub.normalized;

        ChangeMiddlePoint(0.5f);
        ChangeArcWidth(0.5f);

        Invoker.invoke(() => discharge = false, 0.5f);
    }

    // Update is called once per frame
    void Update()
    {
        if (!discharge)
            return;

        for (int i = 0; i < resolution; i++)
        {
            // t runs evenly from 0 to 1: with 20 points it is i / 19, so the first and last points
            // sit exactly on the source, read fresh each frame, and the destination.
            lineRenderer.SetPosition(i, GetPoint(source.position, middlePoint, destination, (float)i / (resolution - 1)));
        }
    }

    Vector3 GetPoint(Vector3 p0, Vector3 p1, Vector3 p2, float t)
    {
        t = Mathf.Clamp01(t);
        float oneMinusT = 1f - t;
        // (1-t)^2 p0 + 2(1-t)t p1 + t^2 p2; at t = 0.5 this is 0.25 p0 + 0.5 p1 + 0.25 p2, so the
        // curve bends toward p1 without passing through it.
        return
            oneMinusT * oneMinusT * p0 +
            2f * oneMinusT * t * p1 +
            t * t * p2;
    }

    void ChangeArcWidth(float changeTime)
    {
        LeanTween.value(gameObject, 0.5f, 0f, changeTime).setOnUpdate((float widthMul) =>
        {
            lineRenderer.widthMultiplier = widthMul;
        });
    }

    void ChangeMiddlePoint(float changeTime)
    {
        // The bend is anchored at a random distance along the line, kept 0.1 away from each end.
        float randLen = UnityEngine.Random.Range(0.1f, length - 0.1f);

        Vector3 beginPosition = source.position + mainDir * randLen;
        float maxArcMagnitude = UnityEngine.Random.Range(0.5f, 1f);

        Vector3 randDir = GetRandomDirection();
        // The bend grows from 0.1 to a random 0.5–1 outward over changeTime, so the arc bulges as
        // it fades.
        LeanTween.value(gameObject, 0.1f, maxArcMagnitude, changeTime).setOnUpdate((float arcValue) =>
        {
            middlePoint = beginPosition + randDir * arcValue;
        });
    }

    Vector3 GetRandomDirection()
    {
        float randomAngle = UnityEngine.Random.Range(0f, 360f);
        Vector3 tempDir = Vector3.up;

        // Rotating up by a random angle around the line's direction gives the offset direction; it
        // lies perpendicular to the line only when up is perpendicular to mainDir.
        Quaternion quat = Quaternion.AngleAxis(randomAngle, mainDir);

        Vector3 dir = quat * tempDir;

        return dir.normalized;
    }
}
