using UnityEngine;

namespace Games.TopDown
{
    /// <summary>
    /// A trigger zone that turns the top-down camera to its angle when the character enters it.
    /// </summary>
    public class CameraPositionTrigger : MonoBehaviour
    {
        /// <summary>Camera rotation in Euler angles.</summary>
        [SerializeField] private Vector3 _cameraAngle;

        public Vector3 CameraAngle { get { return _cameraAngle; } }
    }
}
