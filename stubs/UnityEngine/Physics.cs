// Stand-in for Unity's Physics: plain shapes (oriented boxes and wheel spheres), no gravity; only
// wheels' torques roll their bodies. After each fixed step it rolls them, finds the overlapping
// pairs and sends OnTriggerEnter/Stay/Exit (a pair with a trigger) and OnCollisionEnter/Exit (a
// solid pair with a Rigidbody); Raycast and RaycastAll test the same shapes.
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Physics
    {
        // Every layer except Ignore Raycast (2), as in Unity.
        private const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>Two colliders in either order.</summary>
        private struct Pair
        {
            public Collider A;
            public Collider B;
            public bool IsTrigger;
        }

        private class PairComparer : IEqualityComparer<Pair>
        {
            public bool Equals(Pair x, Pair y)
            {
                return (ReferenceEquals(x.A, y.A) && ReferenceEquals(x.B, y.B))
                    || (ReferenceEquals(x.A, y.B) && ReferenceEquals(x.B, y.A));
            }

            public int GetHashCode(Pair p)
            {
                return RuntimeHelpers.GetHashCode(p.A) ^ RuntimeHelpers.GetHashCode(p.B);
            }
        }

        private static HashSet<Pair> s_contacts = new HashSet<Pair>(new PairComparer());

        /// <summary>The first shape the ray enters within maxDistance. A ray starting inside a shape does not hit it.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit[] hits = RaycastAll(ray, maxDistance, layerMask);
            hitInfo = hits.Length > 0 ? hits[0] : default;
            return hits.Length > 0;
        }

        /// <summary>Every shape the ray enters within maxDistance, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance = float.PositiveInfinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = new List<RaycastHit>();
            foreach (Collider collider in LiveColliders())
            {
                if ((layerMask & (1 << collider.gameObject.layer)) == 0)
                {
                    continue;
                }
                float distance;
                if (RayEnters(ray, collider.WorldShape(), out distance) && distance <= maxDistance)
                {
                    hits.Add(new RaycastHit(collider, ray.origin + ray.direction * distance, distance));
                }
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        /// <summary>Rolls the bodies on wheels, then sends the trigger and collision messages of the shapes as they are.</summary>
        internal static void Step()
        {
            List<Collider> colliders = LiveColliders();
            HashSet<Rigidbody> rolling = new HashSet<Rigidbody>();
            foreach (Collider collider in colliders)
            {
                if (collider is WheelCollider && collider.attachedRigidbody != null)
                {
                    rolling.Add(collider.attachedRigidbody);
                }
            }
            foreach (Rigidbody body in rolling)
            {
                body.Roll(Time.fixedDeltaTime);
            }
            List<Collider.Shape> shapes = colliders.ConvertAll(c => c.WorldShape());
            List<Rigidbody> bodies = colliders.ConvertAll(c => c.attachedRigidbody);
            HashSet<Pair> contacts = new HashSet<Pair>(new PairComparer());
            for (int i = 0; i < colliders.Count; i++)
            {
                for (int j = i + 1; j < colliders.Count; j++)
                {
                    Collider a = colliders[i];
                    Collider b = colliders[j];
                    Rigidbody bodyA = bodies[i];
                    Rigidbody bodyB = bodies[j];
                    // Parts of one body never touch each other.
                    if (bodyA != null && ReferenceEquals(bodyA, bodyB))
                    {
                        continue;
                    }
                    bool isTrigger = a.isTrigger || b.isTrigger;
                    // A solid pair needs a Rigidbody; a wheel touches only through its suspension,
                    // as in Unity, so it reports triggers but no collisions.
                    if (!isTrigger && ((bodyA == null && bodyB == null) || a is WheelCollider || b is WheelCollider))
                    {
                        continue;
                    }
                    if (Overlap(shapes[i], shapes[j]))
                    {
                        contacts.Add(new Pair { A = a, B = b, IsTrigger = isTrigger });
                    }
                }
            }

            HashSet<Pair> previous = s_contacts;
            s_contacts = contacts;
            foreach (Pair pair in contacts)
            {
                if (!previous.Contains(pair))
                {
                    Send(pair, pair.IsTrigger ? "OnTriggerEnter" : "OnCollisionEnter");
                }
                else if (pair.IsTrigger)
                {
                    Send(pair, "OnTriggerStay");
                }
            }
            foreach (Pair pair in previous)
            {
                // A pair that ended because a collider was destroyed, disabled or deactivated
                // sends nothing, as in Unity.
                if (!contacts.Contains(pair) && IsLive(pair.A) && IsLive(pair.B))
                {
                    Send(pair, pair.IsTrigger ? "OnTriggerExit" : "OnCollisionExit");
                }
            }
        }

        private static List<Collider> LiveColliders()
        {
            List<Collider> colliders = new List<Collider>();
            foreach (GameObject go in Engine.LiveGameObjects())
            {
                if (!go.activeInHierarchy)
                {
                    continue;
                }
                foreach (Collider collider in go.GetComponents<Collider>())
                {
                    if (collider.enabled)
                    {
                        colliders.Add(collider);
                    }
                }
            }
            return colliders;
        }

        private static bool IsLive(Collider collider)
        {
            return collider != null && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        /// <summary>Sends the message to both sides: each collider's object and its Rigidbody's object.</summary>
        private static void Send(Pair pair, string message)
        {
            SendTo(pair.A, pair.B, message, pair.IsTrigger);
            SendTo(pair.B, pair.A, message, pair.IsTrigger);
        }

        private static void SendTo(Collider self, Collider other, string message, bool isTrigger)
        {
            object argument = isTrigger ? other : new Collision(other);
            Rigidbody body = self.attachedRigidbody;
            Engine.SendMessageToAll(self.gameObject, message, argument);
            if (body != null && body.gameObject != self.gameObject)
            {
                Engine.SendMessageToAll(body.gameObject, message, argument);
            }
        }

        #region Shapes

        private static bool Overlap(Collider.Shape a, Collider.Shape b)
        {
            if (a.IsSphere && b.IsSphere)
            {
                return (a.Center - b.Center).sqrMagnitude <= (a.Radius + b.Radius) * (a.Radius + b.Radius);
            }
            if (a.IsSphere)
            {
                return SphereBox(a, b);
            }
            if (b.IsSphere)
            {
                return SphereBox(b, a);
            }
            return BoxBox(a, b);
        }

        private static bool SphereBox(Collider.Shape sphere, Collider.Shape box)
        {
            Vector3 d = sphere.Center - box.Center;
            Vector3 local = new Vector3(Vector3.Dot(d, box.AxisX), Vector3.Dot(d, box.AxisY), Vector3.Dot(d, box.AxisZ));
            Vector3 closest = new Vector3(
                Mathf.Clamp(local.x, -box.Extents.x, box.Extents.x),
                Mathf.Clamp(local.y, -box.Extents.y, box.Extents.y),
                Mathf.Clamp(local.z, -box.Extents.z, box.Extents.z));
            return (local - closest).sqrMagnitude <= sphere.Radius * sphere.Radius;
        }

        /// <summary>Separating-axis test of two oriented boxes: their 3 + 3 face axes and 9 edge crossings.</summary>
        private static bool BoxBox(Collider.Shape a, Collider.Shape b)
        {
            Vector3[] axesA = { a.AxisX, a.AxisY, a.AxisZ };
            Vector3[] axesB = { b.AxisX, b.AxisY, b.AxisZ };
            Vector3 d = b.Center - a.Center;
            List<Vector3> tests = new List<Vector3>(axesA);
            tests.AddRange(axesB);
            foreach (Vector3 u in axesA)
            {
                foreach (Vector3 v in axesB)
                {
                    Vector3 cross = Vector3.Cross(u, v);
                    // Parallel edges give no new axis; the face axes already cover them.
                    if (cross.sqrMagnitude > 1e-6f)
                    {
                        tests.Add(cross.normalized);
                    }
                }
            }
            foreach (Vector3 axis in tests)
            {
                float reach = Reach(a, axis) + Reach(b, axis);
                if (Mathf.Abs(Vector3.Dot(d, axis)) > reach)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>Half the length of a box's projection onto an axis.</summary>
        private static float Reach(Collider.Shape box, Vector3 axis)
        {
            return box.Extents.x * Mathf.Abs(Vector3.Dot(box.AxisX, axis))
                + box.Extents.y * Mathf.Abs(Vector3.Dot(box.AxisY, axis))
                + box.Extents.z * Mathf.Abs(Vector3.Dot(box.AxisZ, axis));
        }

        /// <summary>Where a ray from outside enters the shape; false if it misses or starts inside.</summary>
        private static bool RayEnters(Ray ray, Collider.Shape shape, out float distance)
        {
            distance = 0f;
            Vector3 offset = ray.origin - shape.Center;
            if (shape.IsSphere)
            {
                float c = offset.sqrMagnitude - shape.Radius * shape.Radius;
                float b = Vector3.Dot(offset, ray.direction);
                if (c <= 0f || b > 0f || b * b - c < 0f)
                {
                    return false;
                }
                distance = -b - Mathf.Sqrt(b * b - c);
                return true;
            }
            Vector3[] axes = { shape.AxisX, shape.AxisY, shape.AxisZ };
            float[] extents = { shape.Extents.x, shape.Extents.y, shape.Extents.z };
            float enter = float.NegativeInfinity;
            float exit = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                float o = Vector3.Dot(offset, axes[i]);
                float dir = Vector3.Dot(ray.direction, axes[i]);
                if (Mathf.Abs(dir) < 1e-8f)
                {
                    if (Mathf.Abs(o) > extents[i])
                    {
                        return false;
                    }
                    continue;
                }
                float t1 = (-extents[i] - o) / dir;
                float t2 = (extents[i] - o) / dir;
                enter = Mathf.Max(enter, Mathf.Min(t1, t2));
                exit = Mathf.Min(exit, Mathf.Max(t1, t2));
            }
            if (enter > exit || enter < 0f)
            {
                return false;
            }
            distance = enter;
            return true;
        }

        #endregion
    }
}
