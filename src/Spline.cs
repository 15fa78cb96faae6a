using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A Catmull-Rom curve through its nodes, parametrised by arc length: t runs from 0 at the first
/// node to 1 at the last, and equal steps of t cover equal distances.
/// </summary>
public class Spline : MonoBehaviour
{
    private const int SamplesPerSegment = 16;

    /// <summary>
    /// The nodes in curve order. Left empty, it is filled on Awake from the SplineNodes among the
    /// children, in hierarchy order.
    /// </summary>
    public List<SplineNode> splineNodesArray = new List<SplineNode>();

    private readonly List<Vector3> _nodePositions = new List<Vector3>();
    // Distance from the start at every sample; SamplesPerSegment samples per segment, plus the end.
    private float[] _sampleDistances = new float[0];
    private float _length;

    public float Length
    {
        get
        {
            Refresh();
            return _length;
        }
    }

    private void Awake()
    {
        GatherNodes();
    }

    public Vector3 GetPositionOnSpline(float t)
    {
        int segment;
        float u;
        if (!Locate(t, out segment, out u))
        {
            return _nodePositions.Count == 1 ? _nodePositions[0] : transform.position;
        }
        return Point(segment, u);
    }

    /// <summary>
    /// Looks along the curve, with the up vector blended between the two nodes around t.
    /// </summary>
    public Quaternion GetOrientationOnSpline(float t)
    {
        int segment;
        float u;
        if (!Locate(t, out segment, out u))
        {
            return _nodePositions.Count == 1 ? splineNodesArray[0].Rotation : transform.rotation;
        }
        Quaternion from = splineNodesArray[segment].Rotation;
        Quaternion to = splineNodesArray[segment + 1].Rotation;
        Vector3 tangent = Tangent(segment, u);
        if (tangent == Vector3.zero)
        {
            return from;
        }
        Vector3 up = Vector3.Lerp(from * Vector3.up, to * Vector3.up, u);
        return Quaternion.LookRotation(tangent, up);
    }

    /// <summary>
    /// The nodes' customValue, blended linearly between the two nodes around t.
    /// </summary>
    public float GetCustomValueOnSpline(float t)
    {
        int segment;
        float u;
        if (!Locate(t, out segment, out u))
        {
            return _nodePositions.Count == 1 ? splineNodesArray[0].customValue : 0f;
        }
        return Mathf.Lerp(splineNodesArray[segment].customValue, splineNodesArray[segment + 1].customValue, u);
    }

    /// <summary>
    /// Samples t from start to end by step, then searches again around the best sample with a step
    /// ten times finer, iterations times in all.
    /// </summary>
    public float GetClosestPointParam(Vector3 point, int iterations = 5, float start = 0f, float end = 1f, float step = 0.01f)
    {
        float best = start;
        float bestDistance = float.MaxValue;
        float from = start;
        float to = end;
        for (int i = 0; i < iterations && step > 0f; i++)
        {
            int count = (int)System.Math.Ceiling((to - from) / step);
            for (int k = 0; k <= count; k++)
            {
                float param = Mathf.Min(from + k * step, to);
                float distance = Vector3.Distance(GetPositionOnSpline(param), point);
                if (distance < bestDistance)
                {
                    bestDistance = distance;
                    best = param;
                }
            }
            from = Mathf.Max(start, best - step);
            to = Mathf.Min(end, best + step);
            step /= 10f;
        }
        return best;
    }

    public float ConvertDistanceToNormalizedParameter(float distance)
    {
        return Length > 0f ? distance / _length : 0f;
    }

    private void GatherNodes()
    {
        if (splineNodesArray == null)
        {
            splineNodesArray = new List<SplineNode>();
        }
        if (splineNodesArray.Count == 0)
        {
            splineNodesArray.AddRange(GetComponentsInChildren<SplineNode>());
        }
    }

    /// <summary>
    /// Finds the segment and its local parameter for t; false when there are fewer than two nodes.
    /// </summary>
    private bool Locate(float t, out int segment, out float u)
    {
        Refresh();
        segment = 0;
        u = 0f;
        int segments = _nodePositions.Count - 1;
        if (segments < 1)
        {
            return false;
        }

        float sample;
        if (_length <= 0f)
        {
            sample = Mathf.Clamp01(t) * segments * SamplesPerSegment;
        }
        else
        {
            float distance = Mathf.Clamp01(t) * _length;
            int low = 0;
            int high = _sampleDistances.Length - 1;
            while (high - low > 1)
            {
                int mid = (low + high) / 2;
                if (_sampleDistances[mid] <= distance)
                {
                    low = mid;
                }
                else
                {
                    high = mid;
                }
            }
            float span = _sampleDistances[high] - _sampleDistances[low];
            sample = low + (span > 0f ? (distance - _sampleDistances[low]) / span : 0f);
        }

        float global = sample / SamplesPerSegment;
        segment = System.Math.Min((int)global, segments - 1);
        u = global - segment;
        return true;
    }

    /// <summary>
    /// Rebuilds the length table when a node moved or the node order changed, and writes each node's
    /// place (0..1) and the length of the segment after it.
    /// </summary>
    private void Refresh()
    {
        GatherNodes();
        bool changed = _nodePositions.Count != splineNodesArray.Count;
        for (int i = 0; !changed && i < splineNodesArray.Count; i++)
        {
            changed = _nodePositions[i] != splineNodesArray[i].Position;
        }
        if (!changed)
        {
            return;
        }

        _nodePositions.Clear();
        splineNodesArray.ForEach(node => _nodePositions.Add(node.Position));
        int segments = System.Math.Max(_nodePositions.Count - 1, 0);
        _sampleDistances = new float[segments * SamplesPerSegment + 1];
        Vector3 previous = segments > 0 ? _nodePositions[0] : Vector3.zero;
        for (int k = 1; k < _sampleDistances.Length; k++)
        {
            Vector3 current = Point((k - 1) / SamplesPerSegment, (float)((k - 1) % SamplesPerSegment + 1) / SamplesPerSegment);
            _sampleDistances[k] = _sampleDistances[k - 1] + Vector3.Distance(previous, current);
            previous = current;
        }
        _length = _sampleDistances[_sampleDistances.Length - 1];

        for (int i = 0; i < splineNodesArray.Count; i++)
        {
            SplineNode node = splineNodesArray[i];
            float at = i < segments ? _sampleDistances[i * SamplesPerSegment] : _length;
            node.spline = this;
            node.posInSpline = _length > 0f ? at / _length : 0.0;
            node.length = i < segments ? _sampleDistances[(i + 1) * SamplesPerSegment] - at : 0.0;
        }
    }

    private Vector3 Point(int segment, float u)
    {
        Vector3 p0, p1, p2, p3;
        ControlPoints(segment, out p0, out p1, out p2, out p3);
        return 0.5f * (2f * p1 + (p2 - p0) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (u * u)
            + (3f * p1 - p0 - 3f * p2 + p3) * (u * u * u));
    }

    private Vector3 Tangent(int segment, float u)
    {
        Vector3 p0, p1, p2, p3;
        ControlPoints(segment, out p0, out p1, out p2, out p3);
        return 0.5f * ((p2 - p0) + (2f * p0 - 5f * p1 + 4f * p2 - p3) * (2f * u)
            + (3f * p1 - p0 - 3f * p2 + p3) * (3f * u * u));
    }

    /// <summary>
    /// The end nodes stand in for the missing neighbours at both ends.
    /// </summary>
    private void ControlPoints(int segment, out Vector3 p0, out Vector3 p1, out Vector3 p2, out Vector3 p3)
    {
        int last = _nodePositions.Count - 1;
        p0 = _nodePositions[System.Math.Max(segment - 1, 0)];
        p1 = _nodePositions[segment];
        p2 = _nodePositions[segment + 1];
        p3 = _nodePositions[System.Math.Min(segment + 2, last)];
    }
}
