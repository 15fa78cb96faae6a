/*
 * Moves the object along a spline by advancing a time value each frame, wrapped into 0..1 by the
 * wrap mode, and shifts it sideways by half the spline's custom value at that point.
 */
using SplineUtilities;
using UnityEngine;

public class CarAnimator : MonoBehaviour
{
    public Spline spline;

    public float passedTime = 0.0f;
    public WrapMode wrapMode = WrapMode.Clamp;
    public float speed = 1.0f;
    public float rotationOffset = 0.0f;

    void Update () {
        passedTime += Time.deltaTime * speed;
        float startPointOnSpline = SplineUtils.WrapValue(passedTime, 0.0f, 1.0f, wrapMode);
        // Orientation is sampled at a point shifted by rotationOffset, so the object can take the
        // spline's heading from slightly ahead of or behind its position.
        transform.rotation = spline.GetOrientationOnSpline(SplineUtils.WrapValue(passedTime + rotationOffset, 0.0f, 1.0f, wrapMode));
        transform.position = spline.GetPositionOnSpline(startPointOnSpline) - transform.right * spline.GetCustomValueOnSpline(startPointOnSpline) * 0.5f;
    }

}
