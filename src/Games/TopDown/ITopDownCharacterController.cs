using System.Collections.Generic;
using UnityEngine;

namespace Games.TopDown
{
    /// <summary>
    /// The top-down room character: placed at the level's pivot, tracking the room's collectibles.
    /// </summary>
    public interface ITopDownCharacterController
    {
        void Initialize();
        void SetupCharacter(Transform pivot);
        void SetTrackingCollectibleItems(List<Transform> items);
        void SetupHelloCamera();
        void StartMove();
        void Revive();
        /// <summary>Camera rotation in Euler angles, set by a CameraPositionTrigger.</summary>
        void SetCameraAngle(Vector3 angle);
    }
}
