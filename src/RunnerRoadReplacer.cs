/*
 * Editor command that swaps this placeholder for the first prefab whose name appears in its own
 * name; it throws if none matches. The new road takes this local position, then moves to this
 * object's parent with the same scale and name before the placeholder destroys itself, so the road
 * survives.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Random = UnityEngine.Random;

public class RunnerRoadReplacer : MonoBehaviour
{
    [SerializeField] private List<GameObject> roadPrefabs;
    [SerializeField, HideInInspector] private Transform road;

    [ContextMenu("Replace road with prefab")]
    private void ReplaceRoadWithPrefab()
    {
        if (road != null) DestroyImmediate(road.gameObject);
        var tempPrefab = roadPrefabs.First(prefab => transform.name.Contains(prefab.name));
        road = Instantiate(tempPrefab).transform;
        road.SetParent(transform);
        road.localPosition = Vector3.zero;
        if (road.name.Contains("Road_start_45"))
            road.localRotation = Quaternion.Euler(0, 0, 0);
        else
            road.localRotation = Quaternion.Euler(0, 0, 0);

        road.SetParent(transform.parent);
        road.localScale = transform.localScale;
        road.name = transform.name;
        DestroyImmediate(gameObject);
    }
}
