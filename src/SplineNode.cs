/*
 * Stores a node's place on the spline and its length as doubles, exposed as floats, plus a custom
 * value, and passes position and rotation straight to its transform. Reset zeroes only place and
 * length.
 */
using UnityEngine;

public class SplineNode : MonoBehaviour
{
    public double posInSpline;
    public double length;

    public float customValue;
    public Spline spline;

    public Transform Transform { get { return transform; } }
    public Vector3 Position {
        get { return Transform.position; }
        set { Transform.position = value; }
    }
    public Quaternion Rotation {
        get { return Transform.rotation; }
        set { Transform.rotation = value; }
    }
    public float PosInSpline { get { return (float)posInSpline; } }
    public float Length { get { return (float)length; } }

    public void Reset() {
        posInSpline = 0.0;
        length = 0.0;
    }
}
