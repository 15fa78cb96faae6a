/*
 * Resizes the box collider of each active child collectible of bolt type to 0.1×0.2×0.1, centred
 * 0.05 below its first child's local height, then removes this component; it also runs in the
 * editor.
 */
using System;
using System.Linq;
using UnityEngine;
using Games;
using Games.Runner;

[ExecuteInEditMode]
public class BoltFixer : MonoBehaviour
{
    void Start()
    {
        GetComponentsInChildren<CollectedItemController>().ToList().FindAll(obj => obj.Type == CollectedItemType.Bolt).Select(obj => obj.GetComponent<BoxCollider>()).ToList().ForEach(boltCollider => {
            float yPos = boltCollider.transform.GetChild(0).localPosition.y;
            boltCollider.size = new Vector3(0.1f, 0.2f, 0.1f);
            // A first child at local y 0.3 gives a collider centre at y 0.25.
            boltCollider.center = new Vector3(0f, yPos - 0.05f, 0f);
        });
        DestroyImmediate(this);
    }
    // Update is called once per frame
    void Update()
    {
        
    }
}
