using UnityEngine;

namespace Games.Runner
{
    /// <summary>
    /// The runner hero on a three-lane spline road.
    /// </summary>
    public interface IRunnerCharacterController
    {
        /// <summary>Distance before the end of the road at which the run counts as finished.</summary>
        float FinishDistance { get; }
        bool IsGrounded { get; }
        Vector3 Position { get; }
        /// <summary>Lane: -1, 0 or 1.</summary>
        int CurrentLine { get; }
        float LineWight { get; }
        /// <summary>0..1 along the current chunk's road spline.</summary>
        float DistanceTraveledNormalizedParam { get; }

        void Initialize();
        void SetupCharacterAt(int index);
        void SetupHelloCamera();
        void StartMove();
        void Revive();
        void SetRoomRunSpline(RunnerChunk chunk);
    }
}
