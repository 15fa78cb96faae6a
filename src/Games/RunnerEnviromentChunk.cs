using UnityEngine;

namespace Games
{
    /// <summary>
    /// An environment chunk that can be turned into its rotated variant.
    /// </summary>
    public class RunnerEnviromentChunk : RunnerSpawnServiceItem
    {
        /// <summary>
        /// Turns the content 180 degrees around the up axis through the middle of the chunk. The root
        /// and the dock point stay put, so the chunk still spans from its position to its dock point.
        /// </summary>
        public void RotateChunk()
        {
            Vector3 middle = transform.InverseTransformPoint(_dockPoint.position) / 2f;
            Quaternion turn = Quaternion.Euler(0f, 180f, 0f);
            foreach (Transform child in transform)
            {
                if (child == _dockPoint)
                {
                    continue;
                }
                child.localPosition = middle + turn * (child.localPosition - middle);
                child.localRotation = turn * child.localRotation;
            }
        }
    }
}
