using System.Collections.Generic;
using System.Linq;
using UnityEngine;


public class RunnerPathGenerator : MonoBehaviour
{
    [SerializeField] private Transform startPoint;
    [SerializeField] private Transform endPoint;

    [SerializeField] private List<RunnerRoad> roads;

    [SerializeField] private RunnerRoad finishRoad;

    private List<Transform> pathTR = new List<Transform>();

    [SerializeField] private List<float> pathDist = new List<float>();

    private List<Vector3> path = new List<Vector3>();

    private float lenght;
    public float Lenght => lenght;

    /// <summary>
    /// The path is built lazily on first access and the length is computed with it. Callers of
    /// Lenght, GetPosition, GetForward and GetUp must read Path first or they see empty data.
    /// </summary>
    public List<Vector3> Path
    {
        get
        {
            if (path.Count == 0)
            {
                CalculatePath();
                CalculateLenght();
            }

            return path;
        }
    }

    private void CalculateLenght()
    {
        var length = 0f;
        for (var i = 0; i < path.Count - 1; i++) length += Vector3.Distance(path[i], path[i + 1]);

        lenght = length;
    }

    /// <summary>
    /// Finds the last cumulative distance below pathDistance and lerps inside that segment. A
    /// distance of 0 or less gives the first segment; a distance past the end has no next point
    /// and throws.
    /// </summary>
    public Vector3 GetPosition(float pathDistance)
    {
        var i = Mathf.Max(0, pathDist.FindLastIndex(dist => dist < pathDistance));
        return Vector3.Lerp(path[i], path[i + 1],
            (pathDistance - pathDist[i]) / (pathDist[i + 1] - pathDist[i]));
    }

    public Vector3 GetForward(float pathDistance)
    {
        var i = Mathf.Max(0, pathDist.FindLastIndex(dist => dist < pathDistance));
        // Direction runs from the segment start transform toward the next one, using the start
        // transform's up as the roll reference.
        return Quaternion.LookRotation(pathTR[i + 1].position - pathTR[i].position,
                              pathTR[i].up) * Vector3.forward;
    }

    public Vector3 GetUp(float pathDistance)
    {
        var i = Mathf.Max(0, pathDist.FindLastIndex(dist => dist < pathDistance));
        return pathTR[i].up;
    }


    /// <summary>
    /// Walks the road graph from the first road, adding each road's middle points nearest-first
    /// from the previous point, and records cumulative distance per point. The path always begins
    /// at startPoint and ends at endPoint.
    /// </summary>
    private void CalculatePath()
    {
        path.Add(startPoint.position);
        pathTR.Add(startPoint);
        pathDist.Add(0);
        var oldPointPos = transform.position;
        var road = roads.First();
        RunnerRoad oldPathPart = null;

        // Consumes the roads list, so a second build works on a shortened list.
        roads.Remove(road);

        // Caps the inner walk at 200 road steps in case the connections loop without reaching
        // finishRoad.
        var safeCount = 0;
        do
        {
            do
            {
                safeCount++;
                var connections = road.Connections.Select(obj => obj).ToList();
                var points = road.MiddlePoints.Select(obj => obj).ToList();
                // Construct the path by finding the closest points to the old point position.
                while (points.Count > 0)
                {
                    var closestPoint = points.OrderBy(point => Vector3.Distance(point.position, oldPointPos))
                        .First();
                    oldPointPos = closestPoint.position;
                    points.Remove(closestPoint);
                    pathTR.Add(closestPoint);
                    path.Add(closestPoint.position);
                    pathDist.Add(pathDist.Last() + Vector3.Distance(path[path.Count - 1], path[path.Count - 2]));
                }

                // If the finish road has not been passed yet, or it has been passed and roads remain.
                if (oldPathPart != finishRoad || (oldPathPart == finishRoad && roads.Count > 0))
                {
                    // If the road has more than two connections.
                    if (connections.Count > 2)
                    {
                        // Remove the old path part from the connections.
                        connections.Remove(oldPathPart);
                        // Find the connection that is the next road to visit.
                        var tempRoad = connections.Find(obj => roads.First() == obj);
                        // If no road is found, log an error message and return.
                        if (tempRoad == null)
                        {
                            Debug.Log("<color=red>Shitty road</color>", road.gameObject);

                            return;
                        }

                        // Remove the found road from the list of roads to visit.
                        roads.Remove(tempRoad);
                        // Set the old path part to the current road and the current road to the found road
                        oldPathPart = road;
                        road = tempRoad;
                    }
                    // If the road has at most two connections.
                    else
                    {
                        // Find the next road to visit, or the connection that is not the old path part.
                        var tempRoad = connections.Find(obj => oldPathPart == null
                            ? obj == roads.First()
                            : obj != oldPathPart);
                        if (tempRoad == null)
                        {
                            Debug.Log("<color=red>Shitty road</color>", road.gameObject);
                            return;
                        }

                        // If the old path part is null, remove the first road from the roads.
                        if (oldPathPart == null) roads.RemoveAt(0);

                        // Set the old path part to the current road and the current road to the found road.
                        oldPathPart = road;
                        road = tempRoad;
                    }
                }
            } while (safeCount < 200 && oldPathPart != finishRoad);
        } while (oldPathPart == finishRoad && roads.Count > 0);

        pathTR.Add(endPoint);
        path.Add(endPoint.position);
        pathDist.Add(pathDist.Last() + Vector3.Distance(path[path.Count - 1], path[path.Count - 2]));
    }

    /// <summary>
    /// Rebuilds the road order from child objects sorted by name, so the names set the visiting
    /// order.
    /// </summary>
    [ContextMenu("Re add roads")]
    private void ReAddRoads()
    {
        roads.Clear();
        roads = GetComponentsInChildren<RunnerRoad>().ToList().OrderBy(obj => obj.name).ToList();
    }
}
