using System;
using UnityEngine;

namespace Games
{
    /// <summary>
    /// One level target. SolutionCount is what was done (or, for Timer, the seconds spent);
    /// PassSolutionCount is the amount required (or, for Timer, the time allowed).
    /// </summary>
    [Serializable]
    public class WinCondition
    {
        [SerializeField] private WinConditionType _conditionType;
        [SerializeField] private float _passSolutionCount;
        [SerializeField] private string _description;

        private float _solutionCount;

        public WinConditionType ConditionType { get { return _conditionType; } }

        public float SolutionCount
        {
            get { return _solutionCount; }
            set { _solutionCount = value; }
        }

        public float PassSolutionCount
        {
            get { return _passSolutionCount; }
            set { _passSolutionCount = value; }
        }

        public string Description { get { return _description; } }

        private bool Reached { get { return _solutionCount >= _passSolutionCount; } }

        /// <summary>
        /// A timer holds while time is left; every other target holds once its count is reached.
        /// </summary>
        public bool Passed { get { return _conditionType == WinConditionType.Timer ? !Reached : Reached; } }

        public bool Failed { get { return _conditionType == WinConditionType.Timer && Reached; } }

        public float Progress
        {
            get { return _passSolutionCount > 0 ? Mathf.Clamp01(_solutionCount / _passSolutionCount) : 1f; }
        }

        public WinCondition Copy()
        {
            return (WinCondition)MemberwiseClone();
        }
    }
}
