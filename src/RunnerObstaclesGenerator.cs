/*
 * Samples positions, forward directions and up directions along the runner path at fixed spacing.
 * For testing, it places random obstacles on some of those samples. Pregenerate reads Path so that
 * the path is built before it samples. It places obstacles only when test prefabs are assigned.
 */
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class RunnerObstaclesGenerator : MonoBehaviour
{
    [SerializeField] private float generationLenght;
    [SerializeField] private List<Transform> obstaclesForTesting;
    [SerializeField] private RunnerPathGenerator pathGenerator;
    private Tweener pathTweener;
    private float pathTweenerLenght;
    private float roadWidth;

    private List<Vector3> dots = new List<Vector3>();
    private List<Vector3> forwards = new List<Vector3>();
    private List<Vector3> ups = new List<Vector3>();

    private Transform dotsGenerationParent;

    public void SetPath(Tweener newPathTweener)
    {
        pathTweener = newPathTweener;
        pathTweenerLenght = pathTweener.PathLength();
    }

    public void SetRoadWight(float newRoadWidth)
    {
        roadWidth = newRoadWidth;
    }

    [ContextMenu("Pregenerate")]
    public void Pregenerate()
    {
        if (dotsGenerationParent == null) dotsGenerationParent = new GameObject("~DotsGeneration").transform;

        // Lenght is known only once the path is built (on reading Path).
        var moveLength = pathGenerator.Path.Count > 0 ? pathGenerator.Lenght : 0f;
        Debug.Log(moveLength);
        // Samples at each multiple of generationLenght strictly inside the path, starting one
        // spacing in: a spacing of 2 over a length of 7 gives samples at 2, 4 and 6.
        for (var i = 1f; generationLenght * i < moveLength; i++)
        {
            dots.Add(pathGenerator.GetPosition(generationLenght * i));
            forwards.Add(pathGenerator.GetForward(generationLenght * i));
            ups.Add(pathGenerator.GetUp(generationLenght * i));
        }

        if (obstaclesForTesting.Count > 0) InstntiateObstacles();
    }

    private void InstntiateObstacles()
    {
        // Uses every tenth sample from index 10, so fewer than 11 samples place nothing.
        for (var i = 10; i < dots.Count; i += 10)
        {
            var prefab = obstaclesForTesting.GetRandomItem();
            var obstacle = Instantiate(prefab.gameObject).transform;
            obstacle.SetParent(dotsGenerationParent);
            // The integer range gives -1, 0 or 1, shifting the obstacle one road width left, not
            // at all, or right along world X.
            obstacle.transform.position = dots[i] + new Vector3(Random.Range(-1, 2) * roadWidth, 0, 0);
            obstacle.rotation = Quaternion.LookRotation(forwards[i], ups[i]);
        }
    }
}
