// A plain stand-in for the Unity engine, not the engine itself: rigidbodies that move by their
// velocities, axis-aligned box colliders with trigger and collision events, and RaycastAll.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum ForceMode
    {
        Acceleration
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;

        public void AddTorque(Vector3 torque, ForceMode mode) => angularVelocity += torque * Time.fixedDeltaTime;
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => AddTorque(transform.rotation * torque, mode);

        /// <summary>
        /// Only velocity moves the body here, with no gravity and no angular drag, both of which a
        /// default Unity rigidbody applies.
        /// </summary>
        internal void Move()
        {
            transform.position += velocity * Time.fixedDeltaTime;
            // The angular velocity is in radians per second, about a world axis.
            float degrees = angularVelocity.magnitude * Time.fixedDeltaTime * Mathf.Rad2Deg;
            transform.rotation = Quaternion.AngleAxis(degrees, angularVelocity) * transform.rotation;
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger;

        // Half the box, around transform.position and along the world axes.
        internal Vector3 extents => Vector3.Scale(((BoxCollider)this).size, transform.lossyScale) / 2;

        public Vector3 ClosestPointOnBounds(Vector3 point)
        {
            Vector3 lo = transform.position - extents, hi = transform.position + extents;
            return new Vector3(Math.Clamp(point.x, lo.x, hi.x), Math.Clamp(point.y, lo.y, hi.y), Math.Clamp(point.z, lo.z, hi.z));
        }

        /// <summary>
        /// Boxes never turn with their transform here, unlike Unity's colliders, so a rotated
        /// object keeps the same box.
        /// </summary>
        internal bool Overlaps(Collider other)
        {
            Vector3 d = transform.position - other.transform.position, e = extents + other.extents;
            return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class Collision
    {
        public Vector3 relativeVelocity;
    }

    public struct RaycastHit
    {
        public Collider collider;
        public float distance;
        public Vector3 point;
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static Collider[] Colliders() => Engine.Live<Collider>().Where(c => c.enabled).ToArray();

        // Layer 2 is ignored, as is any box that holds the origin.
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            Vector3 d = direction.normalized;
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider c in Colliders().Where(c => c.gameObject.layer != 2 && c.ClosestPointOnBounds(origin) != origin))
            {
                Vector3 lo = c.transform.position - c.extents, hi = c.transform.position + c.extents;
                float near = 0, far = maxDistance;
                for (int i = 0; i < 3; i++)
                {
                    float t1 = (lo[i] - origin[i]) / d[i], t2 = (hi[i] - origin[i]) / d[i];
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far)
                {
                    hits.Add(new RaycastHit { collider = c, distance = near, point = origin + d * near });
                }
            }
            return hits.ToArray();
        }

        // Pairs where at least one object has a rigidbody: a pair that starts to overlap gets
        // OnTriggerEnter or OnCollisionEnter, and a trigger pair that stops gets OnTriggerExit.
        internal static void Overlaps()
        {
            // Bodies that collide are neither stopped nor pushed apart, and no Stay or
            // OnCollisionExit messages go out, unlike Unity, which resolves contacts and sends
            // both.
            Collider[] all = Colliders();
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < all.Length; i++)
            {
                for (int j = i + 1; j < all.Length; j++)
                {
                    Collider a = all[i], b = all[j];
                    Rigidbody ra = a.GetComponent<Rigidbody>(), rb = b.GetComponent<Rigidbody>();
                    if ((ra || rb) && a.gameObject != b.gameObject && a.Overlaps(b) && now.Add((a, b)) && !touching.Contains((a, b)))
                    {
                        if (a.isTrigger || b.isTrigger)
                        {
                            a.gameObject.Send("OnTriggerEnter", b);
                            b.gameObject.Send("OnTriggerEnter", a);
                        }
                        else
                        {
                            Collision hit = new Collision { relativeVelocity = (ra ? ra.velocity : Vector3.zero) - (rb ? rb.velocity : Vector3.zero) };
                            a.gameObject.Send("OnCollisionEnter", hit);
                            b.gameObject.Send("OnCollisionEnter", hit);
                        }
                    }
                }
            }
            foreach ((Collider a, Collider b) in touching.Where(p => !now.Contains(p) && (p.Item1.isTrigger || p.Item2.isTrigger)))
            {
                a.gameObject.Send("OnTriggerExit", b);
                b.gameObject.Send("OnTriggerExit", a);
            }
            touching = now;
        }
    }
}
