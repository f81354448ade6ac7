// Stand-in for Unity's physics: sphere/capsule colliders, sphere casts as overlap tests on layer masks, a plain Rigidbody integrator.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode { Impulse = 1 }


    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Transform transform => collider?.transform;
        public float distance { get; internal set; }
    }

    /// <summary>Base collider: a world segment (A..B, equal for a sphere) with a radius.</summary>
    public abstract class Collider : Behaviour
    {
        public Vector3 center;
        public bool isTrigger;
        internal abstract void Shape(out Vector3 a, out Vector3 b, out float r);
        internal float ScaleMax { get { Vector3 s = transform.lossyScale; return Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z))); } }
    }

    public class SphereCollider : Collider
    {
        public float radius = 0.5f;
        internal override void Shape(out Vector3 a, out Vector3 b, out float r) { a = b = transform.TransformPoint(center); r = radius * ScaleMax; }
    }


    public class CapsuleCollider : Collider
    {
        public float radius = 0.5f;
        public float height = 2f;
        /// <summary>A capsule along y.</summary>
        internal override void Shape(out Vector3 a, out Vector3 b, out float r)
        {
            Vector3 mid = transform.TransformPoint(center);
            float s = ScaleMax;
            r = radius * s;
            float half = Math.Max(0, height * 0.5f * s - r);
            Vector3 d = transform.rotation * Vector3.up * half;
            a = mid - d; b = mid + d;
        }
    }

    /// <summary>The game only looks it up; none is ever added here.</summary>
    public class CharacterController : Component { }

    /// <summary>Integrated each frame: velocity moves the body; no gravity (there is no ground here) and a fixed
    /// ground friction of 5/s slows it, as contact with the ground would.</summary>
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        public bool isKinematic;
        const float GroundFriction = 5f;

        public Vector3 position => transform.position;
        public void MovePosition(Vector3 p) => transform.position = p;
        public void MoveRotation(Quaternion q) => transform.rotation = q;
        /// <summary>An impulse: the velocity changes by f / mass at once.</summary>
        public void AddForce(Vector3 f, ForceMode mode)
        {
            if (!isKinematic) velocity += f / mass;
        }

        internal void Integrate(float dt)
        {
            if (isKinematic || velocity == Vector3.zero) return;
            transform.position += velocity * dt;
            velocity *= 1f / (1f + GroundFriction * dt);
            if (velocity.sqrMagnitude < 1e-6f) velocity = Vector3.zero;
        }
    }

    public static class Physics
    {
        internal static void Simulate(float dt)
        {
            foreach (GameObject go in Engine.Live())
                if (go.activeInHierarchy)
                    foreach (Rigidbody rb in go.components.OfType<Rigidbody>().ToList()) rb.Integrate(dt);
            PushOut();
        }

        /// <summary>Contacts: a moving body (non-kinematic Rigidbody with a solid collider) is pushed out, along the ground,
        /// of the solid colliders of objects that have no Rigidbody, as Unity's solver keeps it from passing through.</summary>
        static void PushOut()
        {
            List<Collider> solid = Engine.Live().Where(go => go.activeInHierarchy)
                .SelectMany(go => go.components.OfType<Collider>()).Where(c => c.enabled && !c.isTrigger).ToList();
            foreach (Collider body in solid)
            {
                Rigidbody rb = body.GetComponent<Rigidbody>();
                if (rb == null || rb.isKinematic) continue;
                foreach (Collider other in solid)
                {
                    if (other.GetComponent<Rigidbody>() != null) continue;
                    body.Shape(out Vector3 a1, out Vector3 b1, out float r1);
                    other.Shape(out Vector3 a2, out Vector3 b2, out float r2);
                    SegmentClosest(a1, b1, a2, b2, out Vector3 p, out Vector3 q);
                    Vector3 away = p - q;
                    away.y = 0;
                    float overlap = r1 + r2 - away.magnitude;
                    if (overlap > 0 && away != Vector3.zero) body.transform.position += away.normalized * overlap;
                }
            }
        }

        /// <summary>The colliders on the mask that the sphere touches anywhere along origin..origin+direction*maxDistance,
        /// nearest first (colliders it already overlaps included).</summary>
        public static int SphereCastNonAlloc(Vector3 origin, float radius, Vector3 direction, RaycastHit[] results, float maxDistance, int layerMask)
        {
            Vector3 end = origin + direction.normalized * maxDistance;
            var hits = new List<RaycastHit>();
            foreach (GameObject go in Engine.Live())
            {
                if (!go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0) continue;
                foreach (Collider c in go.components.OfType<Collider>())
                {
                    if (!c.enabled) continue;
                    c.Shape(out Vector3 a, out Vector3 b, out float r);
                    SegmentClosest(origin, end, a, b, out Vector3 p, out Vector3 qp);
                    if ((p - qp).magnitude > radius + r) continue;
                    hits.Add(new RaycastHit { collider = c, distance = (p - origin).magnitude });
                }
            }
            int n = 0;
            foreach (RaycastHit h in hits.OrderBy(h => h.distance))
            {
                if (n >= results.Length) break;
                results[n++] = h;
            }
            return n;
        }


        /// <summary>Closest points p on segment p1..q1 and q on segment p2..q2.</summary>
        static void SegmentClosest(Vector3 p1, Vector3 q1, Vector3 p2, Vector3 q2, out Vector3 c1, out Vector3 c2)
        {
            Vector3 d1 = q1 - p1, d2 = q2 - p2, r = p1 - p2;
            float a = Vector3.Dot(d1, d1), e = Vector3.Dot(d2, d2), f = Vector3.Dot(d2, r);
            float s, t;
            if (a <= 1e-8f && e <= 1e-8f) { s = t = 0; }
            else if (a <= 1e-8f) { s = 0; t = Mathf.Clamp01(f / e); }
            else
            {
                float c = Vector3.Dot(d1, r);
                if (e <= 1e-8f) { t = 0; s = Mathf.Clamp01(-c / a); }
                else
                {
                    float b = Vector3.Dot(d1, d2), denom = a * e - b * b;
                    s = denom != 0 ? Mathf.Clamp01((b * f - c * e) / denom) : 0;
                    t = (b * s + f) / e;
                    if (t < 0) { t = 0; s = Mathf.Clamp01(-c / a); }
                    else if (t > 1) { t = 1; s = Mathf.Clamp01((b - c) / a); }
                }
            }
            c1 = p1 + d1 * s; c2 = p2 + d2 * t;
        }
    }
}
