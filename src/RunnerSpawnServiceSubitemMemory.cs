/*
 * Plain record of a transform together with a stored parent, position, rotation and active state.
 */
using UnityEngine;
using Games.Runner;

public class RunnerSpawnServiceSubitemMemory
{
    public Transform Obj;
    public Transform Parent;
    public Vector3 Position;
    public Quaternion Rotation;
    public bool ActiveSelf;

    /// <summary>
    /// Leaves every field at its default value, so Rotation is the all-zero quaternion rather than
    /// the identity.
    /// </summary>
    public RunnerSpawnServiceSubitemMemory()
    {

    }

    public RunnerSpawnServiceSubitemMemory(Transform obj, Transform parent, Vector3 position, Quaternion rotation, bool activeSelf)
    {
        this.Obj = obj;
        this.Parent = parent;
        this.Position = position;
        this.Rotation = rotation;
        this.ActiveSelf = activeSelf;
    }
}
