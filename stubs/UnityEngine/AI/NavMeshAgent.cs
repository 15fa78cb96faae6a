// Stand-in for UnityEngine.AI.NavMeshAgent: walks straight to its destination at its speed each frame (no mesh).
using System;
using System.Collections.Generic;

namespace UnityEngine.AI
{
    public class NavMeshAgent : Behaviour
    {
        private static readonly List<NavMeshAgent> _walking = new List<NavMeshAgent>();
        private Vector3 _destination;
        private bool _hasPath;

        static NavMeshAgent()
        {
            StandIn.Engine.Updated += Step;
            StandIn.Engine.Resetting += _walking.Clear;
        }

        public float speed { get; set; } = 3.5f;
        public float stoppingDistance { get; set; }
        public Vector3 destination
        {
            get => _destination;
            set => SetDestination(value);
        }

        public bool SetDestination(Vector3 target)
        {
            _destination = target;
            _hasPath = true;
            if (!_walking.Contains(this))
            {
                _walking.Add(this);
            }
            // Always true here; Unity's SetDestination returns false when the destination cannot
            // be requested, for example when the agent is not on a NavMesh.
            return true;
        }

        private static void Step()
        {
            foreach (NavMeshAgent agent in _walking.ToArray())
            {
                if (agent == null || !agent._hasPath)
                {
                    _walking.Remove(agent);
                }
                else if (agent.isActiveAndEnabled)
                {
                    agent.Walk();
                }
            }
        }

        private void Walk()
        {
            Vector3 position = transform.position;
            if (Vector3.Distance(position, _destination) <= stoppingDistance)
            {
                return;
            }
            Vector3 next = Vector3.MoveTowards(position, _destination, speed * Time.deltaTime);
            Vector3 flat = new Vector3(next.x - position.x, 0f, next.z - position.z);
            if (flat.sqrMagnitude > 1e-8f)
            {
                transform.rotation = Quaternion.LookRotation(flat);
            }
            transform.position = next;
        }
    }
}
