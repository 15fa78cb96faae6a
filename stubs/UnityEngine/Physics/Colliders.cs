// Stand-in for UnityEngine.Collider, BoxCollider, SphereCollider, Rigidbody and Collision: world-space boxes and spheres; a non-kinematic body falls.
using System;

namespace UnityEngine
{
    public abstract class Collider : Component
    {
        static Collider()
        {
            Physics.Attach();
        }

        public bool enabled { get; set; } = true;
        internal override bool IsEnabled => enabled;
        public bool isTrigger { get; set; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();

        // Axis-aligned world box around the (possibly rotated) shape.
        public abstract Bounds bounds { get; }

        internal Vector3 WorldCenter(Vector3 center) =>
            transform.position + transform.rotation * Vector3.Scale(center, transform.lossyScale);
    }

    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Size = Vector3.one;
        [SerializeField]
        private Vector3 m_Center;

        public Vector3 size
        {
            get => m_Size;
            set => m_Size = value;
        }

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 e = Vector3.Scale(m_Size, transform.lossyScale) * 0.5f;
                Quaternion q = transform.rotation;
                Vector3 ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
                Vector3 extents = new Vector3(
                    Math.Abs(ax.x * e.x) + Math.Abs(ay.x * e.y) + Math.Abs(az.x * e.z),
                    Math.Abs(ax.y * e.x) + Math.Abs(ay.y * e.y) + Math.Abs(az.y * e.z),
                    Math.Abs(ax.z * e.x) + Math.Abs(ay.z * e.y) + Math.Abs(az.z * e.z));
                return new Bounds(WorldCenter(m_Center), extents * 2f);
            }
        }
    }

    public class SphereCollider : Collider
    {
        [SerializeField]
        private float m_Radius = 0.5f;
        [SerializeField]
        private Vector3 m_Center;

        public float radius
        {
            get => m_Radius;
            set => m_Radius = value;
        }

        public Vector3 center
        {
            get => m_Center;
            set => m_Center = value;
        }

        internal Vector3 WorldCenter() => WorldCenter(m_Center);

        internal float WorldRadius()
        {
            Vector3 s = transform.lossyScale;
            return m_Radius * Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
        }

        public override Bounds bounds
        {
            get
            {
                float r = WorldRadius();
                return new Bounds(WorldCenter(), new Vector3(r, r, r) * 2f);
            }
        }
    }

    /// <summary>
    /// Unlike Unity, there is no velocity, mass or useGravity; every non-kinematic body falls.
    /// </summary>
    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }

        // Speed of the fall so far (the physics step's gravity).
        internal float _fall;

        public Vector3 position
        {
            // Reads and writes the transform at once; Unity applies a rigidbody position set here
            // during the physics step.
            get => transform.position;
            set => transform.position = value;
        }

        // Plain: moves at once (the next physics step sees the new place).
        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    /// <summary>
    /// Only the other collider is given; Unity's Collision also carries contacts and relative
    /// velocity, which this stub lacks.
    /// </summary>
    public class Collision
    {
        internal Collision(Collider other)
        {
            collider = other;
        }

        public Collider collider { get; }
        public GameObject gameObject => collider.gameObject;
        public Transform transform => collider.transform;
    }
}
