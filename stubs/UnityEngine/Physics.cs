// Stand-in for Unity's engine (UnityEngine): colliders, rigidbodies, physics queries and navigation.
// Nothing is simulated: there is no collision world, so ray and overlap queries hit nothing. The
// navigation mesh is an open plane: positions sample to themselves, paths are straight lines, and a
// NavMeshAgent walks straight to its destination at its speed as frames pass.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        int m_Mask;
        public int value { get => m_Mask; set => m_Mask = value; }
        public static implicit operator int(LayerMask m) => m.m_Mask;
        public static implicit operator LayerMask(int i) => new LayerMask { m_Mask = i };
        static readonly string[] s_names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
        public static int NameToLayer(string name)
        {
            int i = Array.IndexOf(s_names, name);
            if (i >= 0) return i;
            // A name that is not a built-in layer is given a user layer number from 8 upward, in
            // the order names are first asked for, wrapping after 24 names, so the same name
            // always yields the same number. Unity returns -1 for a name no layer is defined with.
            lock (s_user) { if (!s_user.TryGetValue(name, out i)) s_user[name] = i = 8 + s_user.Count % 24; return i; }
        }
        static readonly Dictionary<string, int> s_user = new Dictionary<string, int>();
    }

    public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
    public enum RigidbodyConstraints { None = 0, FreezePositionX = 2, FreezePositionY = 4, FreezePositionZ = 8, FreezeRotationX = 16, FreezeRotationY = 32, FreezeRotationZ = 64, FreezePosition = 14, FreezeRotation = 112, FreezeAll = 126 }
    public enum PhysicMaterialCombine { Average = 0, Minimum = 2, Multiply = 1, Maximum = 3 }

    public class PhysicMaterial : Object
    {
        public PhysicMaterial() { }
        public PhysicMaterial(string name) { this.name = name; }
        public float dynamicFriction { get; set; } = 0.6f;
        public float staticFriction { get; set; } = 0.6f;
        public float bounciness { get; set; }
        public float dynamicFriction2 { get; set; }
        public float staticFriction2 { get; set; }
        public Vector3 frictionDirection2 { get; set; }
        public PhysicMaterialCombine frictionCombine { get; set; }
        public PhysicMaterialCombine bounceCombine { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
        public PhysicMaterial material { get; set; }
        /// <summary>
        /// sharedMaterial and material are one stored value. In Unity, reading material gives the
        /// collider its own copy of the shared material.
        /// </summary>
        public PhysicMaterial sharedMaterial { get => material; set => material = value; }
        public Rigidbody attachedRigidbody => GetComponentInParent<Rigidbody>();
        public virtual Bounds bounds => new Bounds(transform.position, Vector3.zero);
        public bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
    }
    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.Scale(size, transform.lossyScale));
    }
    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        /// <summary>
        /// Only the x component of lossyScale scales the sphere here. Unity scales the radius by
        /// the largest absolute component of the scale.
        /// </summary>
        public override Bounds bounds => new Bounds(transform.TransformPoint(center), Vector3.one * 2f * radius * transform.lossyScale.x);
    }
    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public int direction { get; set; } = 1;
        public override Bounds bounds
        {
            get
            {
                var s = Vector3.one * 2f * radius; s[direction] = Mathf.Max(height, 2f * radius);
                return new Bounds(transform.TransformPoint(center), Vector3.Scale(s, transform.lossyScale));
            }
        }
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public float drag { get; set; }
        public float angularDrag { get; set; } = 0.05f;
        public bool useGravity { get; set; } = true;
        public bool isKinematic { get; set; }
        public RigidbodyConstraints constraints { get; set; }
        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        /// <summary>
        /// The transform moves at once. In Unity, MovePosition moves the body during the next
        /// physics step.
        /// </summary>
        public void MovePosition(Vector3 p) => transform.position = p;
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            // A unit mass; continuous forces are not simulated.
            if (mode == ForceMode.Impulse || mode == ForceMode.VelocityChange) velocity += force;
        }
        public void AddForce(float x, float y, float z, ForceMode mode = ForceMode.Force) => AddForce(new Vector3(x, y, z), mode);
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }
    public class Collision
    {
        public Collider collider { get; set; }
        public GameObject gameObject => collider?.gameObject;
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.attachedRigidbody;
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers) { hitInfo = default; return false; }
    }

    public enum ObstacleAvoidanceType { NoObstacleAvoidance, LowQualityObstacleAvoidance, MedQualityObstacleAvoidance, GoodQualityObstacleAvoidance, HighQualityObstacleAvoidance }
    public enum NavMeshPathStatus { PathComplete, PathPartial, PathInvalid }

    public struct NavMeshHit
    {
        public Vector3 position { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int mask { get; set; }
        public bool hit { get; set; }
    }

    public sealed class NavMeshPath
    {
        internal Vector3[] m_corners = new Vector3[0];
        public Vector3[] corners => m_corners;
        public NavMeshPathStatus status { get; internal set; } = NavMeshPathStatus.PathInvalid;
    }

    public static class NavMesh
    {
        public const int AllAreas = -1;
        public static bool SamplePosition(Vector3 sourcePosition, out NavMeshHit hit, float maxDistance, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = 0f, mask = 1, hit = true };
            return true;
        }
        public static bool CalculatePath(Vector3 sourcePosition, Vector3 targetPosition, int areaMask, NavMeshPath path)
        {
            path.m_corners = new[] { sourcePosition, targetPosition };
            path.status = NavMeshPathStatus.PathComplete;
            return true;
        }
        public static bool Raycast(Vector3 sourcePosition, Vector3 targetPosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = targetPosition, normal = Vector3.up, distance = Vector3.Distance(sourcePosition, targetPosition) };
            return false;
        }
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit { position = sourcePosition, normal = Vector3.up, distance = Mathf.Infinity };
            return false;
        }
        public static int GetNavMeshLayerFromName(string layerName) => layerName == "Walkable" ? 0 : layerName == "Not Walkable" ? 1 : layerName == "Jump" ? 2 : -1;
    }

    public class NavMeshAgent : Behaviour, ITicking
    {
        Vector3 m_destination;
        [NonSerialized] NavMeshPath m_path = new NavMeshPath();
        public float speed { get; set; } = 3.5f;
        public float angularSpeed { get; set; } = 120f;
        public float acceleration { get; set; } = 8f;
        public float stoppingDistance { get; set; }
        public bool autoBraking { get; set; } = true;
        public bool autoRepath { get; set; } = true;
        public bool autoTraverseOffMeshLink { get; set; } = true;
        public bool updatePosition { get; set; } = true;
        public bool updateRotation { get; set; } = true;
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;
        public float baseOffset { get; set; }
        public int avoidancePriority { get; set; } = 50;
        public ObstacleAvoidanceType obstacleAvoidanceType { get; set; }
        public int walkableMask { get; set; } = -1;
        public bool isStopped { get; set; }
        public bool hasPath { get; private set; }
        public NavMeshPathStatus pathStatus => m_path.status;
        public Vector3 velocity { get; set; }
        public Vector3 pathEndPosition => hasPath ? m_destination : transform.position;
        public float remainingDistance => hasPath ? Vector3.Distance(transform.position, m_destination) : 0f;
        public Vector3 destination { get => m_destination; set => SetDestination(value); }
        public NavMeshPath path { get => m_path; set => SetPath(value); }

        public bool SetDestination(Vector3 target)
        {
            m_destination = target;
            NavMesh.CalculatePath(transform.position, target, walkableMask, m_path);
            hasPath = true;
            return true;
        }
        public bool SetPath(NavMeshPath p)
        {
            m_path = p ?? new NavMeshPath();
            hasPath = m_path.corners.Length > 0;
            if (hasPath) m_destination = m_path.corners[m_path.corners.Length - 1];
            return hasPath;
        }
        public bool CalculatePath(Vector3 target, NavMeshPath p) => NavMesh.CalculatePath(transform.position, target, walkableMask, p);
        public void ResetPath() { hasPath = false; m_path = new NavMeshPath(); velocity = Vector3.zero; }
        public void Stop() => isStopped = true;
        public void Stop(bool stopUpdates) => isStopped = true;
        public void Resume() => isStopped = false;
        public void Move(Vector3 offset) => transform.position += offset;
        public bool FindClosestEdge(out NavMeshHit hit) => NavMesh.FindClosestEdge(transform.position, out hit, walkableMask);
        public bool Raycast(Vector3 target, out NavMeshHit hit) => NavMesh.Raycast(transform.position, target, out hit, walkableMask);

        /// <summary>
        /// The agent goes to full speed at once and never slows down on approach: acceleration,
        /// autoBraking, radius, baseOffset and the avoidance settings have no effect. Unity
        /// accelerates the agent by acceleration and, with autoBraking, slows it near the
        /// destination.
        /// </summary>
        void ITicking.Tick(float dt)
        {
            if (!enabled || !hasPath || isStopped) { velocity = Vector3.zero; return; }
            var pos = transform.position;
            var to = m_destination - pos;
            if (to.magnitude <= Mathf.Max(stoppingDistance, 0.001f)) { velocity = Vector3.zero; return; }
            var step = Vector3.MoveTowards(pos, m_destination, speed * dt);
            velocity = dt > 0f ? (step - pos) / dt : Vector3.zero;
            if (updatePosition) transform.position = step;
            var flat = new Vector3(to.x, 0f, to.z);
            if (updateRotation && flat.sqrMagnitude > 1E-06f)
                transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(flat), angularSpeed * dt);
        }
    }

    public class NavMeshObstacle : Behaviour
    {
        public float height { get; set; } = 2f;
        public float radius { get; set; } = 0.5f;
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        public Vector3 velocity { get; set; }
        public bool carving { get; set; }
    }

    // Engine components that advance with time (animation, audio, navigation) are ticked by the player loop.
    internal interface ITicking { void Tick(float dt); }
}
