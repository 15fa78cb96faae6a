// Stand-in for UnityEngine.Animator and Animation: parameters kept, states entered by trigger or Play, bones found by name.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly string _name;

        internal AnimatorStateInfo(string name, float normalizedTime)
        {
            _name = name;
            this.normalizedTime = normalizedTime;
        }

        public float normalizedTime { get; }

        public bool IsName(string name) => _name != null && (name == _name || name == "Base Layer." + _name);
    }

    public struct MatchTargetWeightMask
    {
        public MatchTargetWeightMask(Vector3 positionXYZWeight, float rotationWeight)
        {
            this.positionXYZWeight = positionXYZWeight;
            this.rotationWeight = rotationWeight;
        }

        public Vector3 positionXYZWeight { get; set; }
        public float rotationWeight { get; set; }
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();
        private readonly Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        private string _state;
        private float _stateEnteredAt;

        public bool applyRootMotion { get; set; }

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.TryGetValue(name, out float v) ? v : 0f;
        public void SetBool(string name, bool value) => _bools[name] = value;
        // The controller's data: the state a trigger enters (a trigger missing here enters the state of its own name).
        public Dictionary<string, string> triggerStates = new Dictionary<string, string>();

        public void SetTrigger(string name) => Play(triggerStates.TryGetValue(name, out string state) ? state : name);

        public void Play(string stateName)
        {
            _state = stateName;
            _stateEnteredAt = Time.time;
        }

        /// <summary>
        /// Here normalizedTime is the seconds since Play or SetTrigger, whatever the clip's length;
        /// Unity divides the time by the state's length, so a cycle there need not take one second.
        /// </summary>
        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo(_state, Time.time - _stateEnteredAt);

        /// <summary>
        /// Always false here, because Play switches states at once; in Unity this is true while a
        /// transition blends one state into the next.
        /// </summary>
        public bool IsInTransition(int layerIndex) => false;

        // Moves toward the target as the state's normalized time (1 s per cycle here) crosses the window.
        public void MatchTarget(Vector3 matchPosition, Quaternion matchRotation, AvatarTarget targetBodyPart,
            MatchTargetWeightMask weightMask, float startNormalizedTime, float targetNormalizedTime)
        {
            float t = Time.time - _stateEnteredAt;
            if (t < startNormalizedTime)
            {
                return;
            }
            float f = targetNormalizedTime > startNormalizedTime
                ? Mathf.Clamp01((t - startNormalizedTime) / (targetNormalizedTime - startNormalizedTime))
                : 1f;
            Vector3 from = transform.position;
            transform.position = from + Vector3.Scale(matchPosition - from, weightMask.positionXYZWeight) * f;
            transform.rotation = Quaternion.Slerp(transform.rotation, matchRotation, weightMask.rotationWeight * f);
        }

        // A descendant named as the bone, else null (LastBone included).
        public Transform GetBoneTransform(HumanBodyBones humanBoneId) =>
            humanBoneId == HumanBodyBones.LastBone ? null : FindDescendant(transform, humanBoneId.ToString());

        private static Transform FindDescendant(Transform parent, string name)
        {
            for (int i = 0; i < parent.childCount; i++)
            {
                Transform child = parent.GetChild(i);
                Transform found = child.name == name ? child : FindDescendant(child, name);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }
    }

    public class Animation : Behaviour
    {
        public bool isPlaying { get; private set; }

        public bool Play()
        {
            // Nothing ever sets isPlaying back to false, so it stays true after the first Play; in
            // Unity it turns false once the clip has finished.
            isPlaying = true;
            return true;
        }
    }
}
