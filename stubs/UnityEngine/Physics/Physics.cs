// Stand-in for UnityEngine.Physics: each fixed step non-kinematic bodies fall onto the solid colliders below them, then overlap checks (trigger/collision enter and exit); Raycast.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class Physics
    {
        private static HashSet<(Collider, Collider)> _contacts = new HashSet<(Collider, Collider)>();
        private static bool _attached;

        internal static void Attach()
        {
            if (_attached)
            {
                return;
            }
            _attached = true;
            StandIn.Engine.FixedStepped += Step;
            StandIn.Engine.Resetting += () => _contacts = new HashSet<(Collider, Collider)>();
        }

        private static List<Collider> Live()
        {
            List<Collider> live = new List<Collider>();
            foreach (Collider collider in Object.FindObjectsOfType<Collider>())
            {
                if (IsLive(collider))
                {
                    live.Add(collider);
                }
            }
            return live;
        }

        private static bool IsLive(Collider c) => c != null && c.enabled && c.gameObject.activeInHierarchy;

        private static bool Has(HashSet<(Collider, Collider)> set, Collider a, Collider b) =>
            set.Contains((a, b)) || set.Contains((b, a));

        // A non-kinematic body falls (Unity's default gravity) and stops on a solid collider below its own.
        private static void Fall(List<Collider> live)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>())
            {
                if (body.isKinematic)
                {
                    continue;
                }
                body._fall += 9.81f * Time.fixedDeltaTime;
                body.transform.position += Vector3.down * (body._fall * Time.fixedDeltaTime);
                foreach (Collider own in body.GetComponents<Collider>().Where(c => IsLive(c) && !c.isTrigger))
                {
                    foreach (Collider other in live)
                    {
                        if (!other.isTrigger && other.gameObject != body.gameObject
                            && Overlap(own, other) && other.bounds.max.y <= own.bounds.center.y)
                        {
                            body.transform.position += Vector3.up * (other.bounds.max.y - own.bounds.min.y);
                            body._fall = 0f;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike Unity, any two overlapping live colliders on different objects get enter and exit
        /// messages, even when neither has a Rigidbody; no Stay messages are sent.
        /// </summary>
        private static void Step()
        {
            List<Collider> live = Live();
            Fall(live);
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            List<(Collider, Collider)> entered = new List<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
            {
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    if (a.gameObject == b.gameObject || !Overlap(a, b))
                    {
                        continue;
                    }
                    now.Add((a, b));
                    if (!Has(_contacts, a, b))
                    {
                        entered.Add((a, b));
                    }
                }
            }
            List<(Collider, Collider)> exited = new List<(Collider, Collider)>();
            foreach ((Collider a, Collider b) in _contacts)
            {
                if (!Has(now, a, b) && IsLive(a) && IsLive(b))
                {
                    exited.Add((a, b));
                }
            }
            _contacts = now;
            foreach ((Collider a, Collider b) in entered)
            {
                Deliver(a, b, "Enter");
            }
            foreach ((Collider a, Collider b) in exited)
            {
                Deliver(a, b, "Exit");
            }
        }

        // Both sides hear it: the collider's object and its rigidbody's object when that is another one.
        private static void Deliver(Collider a, Collider b, string phase)
        {
            bool trigger = a.isTrigger || b.isTrigger;
            Send(a, b, trigger, phase);
            Send(b, a, trigger, phase);
        }

        private static void Send(Collider self, Collider other, bool trigger, string phase)
        {
            if (!IsLive(self) || other == null)
            {
                return;
            }
            string message = (trigger ? "OnTrigger" : "OnCollision") + phase;
            System.Object arg = trigger ? (System.Object)other : new Collision(other);
            self.gameObject.SendMessage(message, arg);
            Rigidbody body = self.attachedRigidbody;
            if (body != null && body.gameObject != self.gameObject && body.gameObject.activeInHierarchy)
            {
                body.gameObject.SendMessage(message, arg);
            }
        }

        private static bool Overlap(Collider a, Collider b)
        {
            Bounds ba = a.bounds, bb = b.bounds;
            if (!ba.Intersects(bb))
            {
                return false;
            }
            if (a is SphereCollider sa)
            {
                if (b is SphereCollider sb)
                {
                    float r = sa.WorldRadius() + sb.WorldRadius();
                    return (sa.WorldCenter() - sb.WorldCenter()).sqrMagnitude <= r * r;
                }
                return SphereBox(sa, bb);
            }
            // Two boxes overlap whenever their axis-aligned world bounds do; Unity tests the
            // rotated boxes exactly.
            return b is SphereCollider s ? SphereBox(s, ba) : true;
        }

        private static bool SphereBox(SphereCollider s, Bounds box)
        {
            Vector3 c = s.WorldCenter();
            Vector3 closest = Vector3.Min(Vector3.Max(c, box.min), box.max);
            float r = s.WorldRadius();
            return (closest - c).sqrMagnitude <= r * r;
        }

        // Nearest hit of the live colliders (triggers too, as Unity's default); a ray starting inside one ignores it.
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            hitInfo = default(RaycastHit);
            float best = maxDistance;
            bool found = false;
            foreach (Collider collider in Live())
            {
                if (Hit(collider, ray, out float distance, out Vector3 normal) && distance <= best)
                {
                    best = distance;
                    found = true;
                    hitInfo = new RaycastHit
                    {
                        point = ray.GetPoint(distance),
                        normal = normal,
                        distance = distance,
                        collider = collider
                    };
                }
            }
            return found;
        }

        private static bool Hit(Collider collider, Ray ray, out float distance, out Vector3 normal)
        {
            Vector3 o = ray.origin, d = ray.direction;
            if (collider is SphereCollider sphere)
            {
                Vector3 c = sphere.WorldCenter();
                float r = sphere.WorldRadius();
                Vector3 oc = o - c;
                float b = Vector3.Dot(oc, d), k = oc.sqrMagnitude - r * r;
                float disc = b * b - k;
                distance = -b - (float)Math.Sqrt(Math.Max(disc, 0f));
                normal = (ray.GetPoint(distance) - c).normalized;
                return k > 0f && disc >= 0f && distance >= 0f;
            }
            // A box is hit on its axis-aligned world bounds, so a rotated box is hit as its
            // enclosing box, with an axis-aligned normal; Unity hits the rotated box itself.
            Bounds box = collider.bounds;
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            int axis = 0;
            for (int i = 0; i < 3; i++)
            {
                float oi = Axis(o, i), di = Axis(d, i), lo = Axis(box.min, i), hi = Axis(box.max, i);
                if (Math.Abs(di) < 1e-9f)
                {
                    far = oi < lo || oi > hi ? float.NegativeInfinity : far;
                    continue;
                }
                float t1 = (lo - oi) / di, t2 = (hi - oi) / di;
                if (Math.Min(t1, t2) > near)
                {
                    near = Math.Min(t1, t2);
                    axis = i;
                }
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            float sign = -Math.Sign(Axis(d, axis));
            normal = new Vector3(axis == 0 ? sign : 0f, axis == 1 ? sign : 0f, axis == 2 ? sign : 0f);
            return near >= 0f && near <= far;
        }

        private static float Axis(Vector3 v, int i) => i == 0 ? v.x : i == 1 ? v.y : v.z;
    }
}
