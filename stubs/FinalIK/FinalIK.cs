// Stand-in for Final IK's interaction system: nearby triggers by distance, an interaction sends "OnPickUp" to its object; no IK solving.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace RootMotion.FinalIK
{
    [Serializable]
    public class IKSolverFullBodyBiped
    {
    }

    public class FullBodyBipedIK : MonoBehaviour
    {
        public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
    }

    public class OffsetPose : MonoBehaviour
    {
        /// <summary>Would offset the solver's effectors; nothing is solved here.</summary>
        public void Apply(IKSolverFullBodyBiped solver, float weight, Quaternion rotation)
        {
        }
    }

    public class InteractionObject : MonoBehaviour
    {
        public InteractionSystem lastUsedInteractionSystem { get; internal set; }
    }

    /// <summary>A spot the character can interact from: within maxDistance of it, with its object.</summary>
    public class InteractionTrigger : MonoBehaviour
    {
        internal static readonly List<InteractionTrigger> Live = new List<InteractionTrigger>();

        public float maxDistance = 1f;
        public InteractionObject interactionObject;

        static InteractionTrigger()
        {
            StandIn.Engine.Resetting += Live.Clear;
        }

        private void OnEnable()
        {
            Live.Add(this);
        }

        private void OnDisable()
        {
            Live.Remove(this);
        }
    }

    public class InteractionSystem : MonoBehaviour
    {
        // The interaction event message the objects' scripts listen to (DummyBall).
        private const string PickUpMessage = "OnPickUp";

        private readonly List<InteractionTrigger> _triggersInRange = new List<InteractionTrigger>();

        /// <summary>Index (into the triggers in range) of the closest trigger in range, or -1.</summary>
        public int GetClosestTriggerIndex()
        {
            _triggersInRange.Clear();
            int closest = -1;
            float closestDistance = float.MaxValue;
            foreach (InteractionTrigger trigger in InteractionTrigger.Live)
            {
                if (trigger == null)
                {
                    continue;
                }
                float distance = Vector3.Distance(transform.position, trigger.transform.position);
                if (distance <= trigger.maxDistance)
                {
                    _triggersInRange.Add(trigger);
                    if (distance < closestDistance)
                    {
                        closestDistance = distance;
                        closest = _triggersInRange.Count - 1;
                    }
                }
            }
            return closest;
        }

        public void TriggerInteraction(int index)
        {
            if (index < 0 || index >= _triggersInRange.Count || _triggersInRange[index].interactionObject == null)
            {
                return;
            }
            InteractionObject interactionObject = _triggersInRange[index].interactionObject;
            interactionObject.lastUsedInteractionSystem = this;
            interactionObject.gameObject.SendMessage(PickUpMessage);
        }
    }
}
