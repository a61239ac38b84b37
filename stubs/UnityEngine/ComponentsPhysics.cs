// Stand-in for UnityEngine's physics (Rigidbody, colliders, Collision, Physics, Physics2D, hits), in its plainest form:
// in the fixed step a non-kinematic body moves by its velocity (no gravity), stopping where one of its colliders
// would enter a non-trigger collider of the scene (on no body) that it was not already overlapping, its move and
// velocity into it dropped (no bounce; it slides on along it; bodies pass through each other); and a trigger collider and another whose
// world bounds begin or stop overlapping (a Rigidbody on one side) both get OnTriggerEnter / OnTriggerExit, and two
// solid ones (a non-kinematic Rigidbody on one side) OnCollisionEnter / OnCollisionExit. Rays
// and overlaps test the enabled colliders of the loaded scenes by their world bounds, honouring the layer mask;
// like Unity's default, they hit triggers too, and a ray starting inside a collider does not hit it. A Physics2D
// ray with no direction hits the enabled 2D box holding its origin (by its position and size); others hit nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    [System.Flags]
    public enum RigidbodyConstraints
    {
        None = 0,
        FreezePositionX = 2,
        FreezePositionY = 4,
        FreezePositionZ = 8,
        FreezeRotationX = 16,
        FreezeRotationY = 32,
        FreezeRotationZ = 64,
        FreezePosition = 14,
        FreezeRotation = 112,
        FreezeAll = 126
    }

    public class Rigidbody : Component
    {
        public Vector3 velocity { get; set; }
        public bool isKinematic { get; set; }
        public bool useGravity { get; set; } = true;
        public float mass { get; set; } = 1f;
        public float drag { get; set; }
        public RigidbodyConstraints constraints { get; set; }

        public bool freezeRotation
        {
            get
            {
                return (constraints & RigidbodyConstraints.FreezeRotation) == RigidbodyConstraints.FreezeRotation;
            }
            set
            {
                constraints = value ? constraints | RigidbodyConstraints.FreezeRotation : constraints & ~RigidbodyConstraints.FreezeRotation;
            }
        }

        // The body is where its transform is.
        public Vector3 position
        {
            get { return transform.position; }
            set { transform.position = value; }
        }

        public void MovePosition(Vector3 position)
        {
            transform.position = position;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }

        // World-space box around the collider; a bare collider is a point at its transform.
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(size.x * scale.x), Mathf.Abs(size.y * scale.y), Mathf.Abs(size.z * scale.z)));
            }
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float max = Mathf.Max(Mathf.Abs(scale.x), Mathf.Max(Mathf.Abs(scale.y), Mathf.Abs(scale.z)));
                return new Bounds(transform.TransformPoint(center), Vector3.one * (2f * radius * max));
            }
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center { get; set; }
        public float radius { get; set; } = 0.5f;
        public float height { get; set; } = 2f;

        // Upright along the transform's Y axis: the box around its two end spheres.
        public override Bounds bounds
        {
            get
            {
                Vector3 scale = transform.lossyScale;
                float r = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.z));
                float h = Mathf.Max(height * Mathf.Abs(scale.y), 2f * r);
                return new Bounds(transform.TransformPoint(center), new Vector3(2f * r, h, 2f * r));
            }
        }
    }

    public class MeshCollider : Collider
    {
        public Mesh sharedMesh { get; set; }

        // The box around the mesh's vertices in the world; without a mesh, a point at the transform.
        public override Bounds bounds
        {
            get
            {
                if (sharedMesh == null || sharedMesh.vertices.Length == 0) return base.bounds;
                Vector3 min = transform.TransformPoint(sharedMesh.vertices[0]);
                Vector3 max = min;
                foreach (Vector3 vertex in sharedMesh.vertices)
                {
                    Vector3 p = transform.TransformPoint(vertex);
                    min = new Vector3(Mathf.Min(min.x, p.x), Mathf.Min(min.y, p.y), Mathf.Min(min.z, p.z));
                    max = new Vector3(Mathf.Max(max.x, p.x), Mathf.Max(max.y, p.y), Mathf.Max(max.z, p.z));
                }
                return new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public class Collision
    {
        public Collider collider { get; set; }

        public GameObject gameObject
        {
            get { return collider != null ? collider.gameObject : null; }
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public int triangleIndex { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Rigidbody rigidbody
        {
            get { return collider != null ? collider.GetComponentInParent<Rigidbody>() : null; }
        }
    }

    public static class Physics
    {
        public const int DefaultRaycastLayers = -5;
        public const int AllLayers = -1;

        // The pairs of colliders, one a trigger, whose bounds overlapped at the last fixed step.
        static HashSet<KeyValuePair<Collider, Collider>> s_touching = new HashSet<KeyValuePair<Collider, Collider>>();
        static HashSet<KeyValuePair<Collider, Collider>> s_colliding = new HashSet<KeyValuePair<Collider, Collider>>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            return Raycast(origin, direction, out hitInfo, maxDistance, layerMask);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Hits(origin, direction, maxDistance, layerMask);
            hitInfo = hits.Count > 0 ? hits[0] : default(RaycastHit);
            return hits.Count > 0;
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(ray.origin, ray.direction, out hitInfo, maxDistance, layerMask);
        }

        // The nearest hits, as many as results holds.
        public static int RaycastNonAlloc(Vector3 origin, Vector3 direction, RaycastHit[] results, float maxDistance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            List<RaycastHit> hits = Hits(origin, direction, maxDistance, layerMask);
            int count = Mathf.Min(hits.Count, results.Length);
            hits.CopyTo(0, results, 0, count);
            return count;
        }

        public static bool Linecast(Vector3 start, Vector3 end, int layerMask = DefaultRaycastLayers)
        {
            RaycastHit hitInfo;
            return Linecast(start, end, out hitInfo, layerMask);
        }

        public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask = DefaultRaycastLayers)
        {
            return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask);
        }

        // The colliders whose bounds come within radius of position.
        public static int OverlapSphereNonAlloc(Vector3 position, float radius, Collider[] results, int layerMask = AllLayers)
        {
            int count = 0;
            foreach (Collider collider in Colliders(layerMask))
            {
                if (count == results.Length) break;
                Bounds box = collider.bounds;
                Vector3 nearest = new Vector3(Mathf.Clamp(position.x, box.min.x, box.max.x), Mathf.Clamp(position.y, box.min.y, box.max.y), Mathf.Clamp(position.z, box.min.z, box.max.z));
                if ((nearest - position).sqrMagnitude <= radius * radius) results[count++] = collider;
            }
            return count;
        }

        // The colliders whose bounds overlap the box around the capsule from point0 to point1.
        public static int OverlapCapsuleNonAlloc(Vector3 point0, Vector3 point1, float radius, Collider[] results, int layerMask = AllLayers)
        {
            Vector3 reach = new Vector3(radius, radius, radius);
            Vector3 min = new Vector3(Mathf.Min(point0.x, point1.x), Mathf.Min(point0.y, point1.y), Mathf.Min(point0.z, point1.z)) - reach;
            Vector3 max = new Vector3(Mathf.Max(point0.x, point1.x), Mathf.Max(point0.y, point1.y), Mathf.Max(point0.z, point1.z)) + reach;
            Bounds capsule = new Bounds((min + max) * 0.5f, max - min);
            int count = 0;
            foreach (Collider collider in Colliders(layerMask))
            {
                if (count == results.Length) break;
                if (Overlap(capsule, collider.bounds)) results[count++] = collider;
            }
            return count;
        }

        static IEnumerable<Collider> Colliders(int layerMask)
        {
            foreach (Collider collider in Engine.Live<Collider>())
            {
                if (collider.enabled && (layerMask & (1 << collider.gameObject.layer)) != 0) yield return collider;
            }
        }

        static bool Overlap(Bounds a, Bounds b)
        {
            return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y && a.min.z <= b.max.z && b.min.z <= a.max.z;
        }

        // Where the ray enters each collider's box within maxDistance, nearest first; a box the
        // ray starts inside is not hit.
        static List<RaycastHit> Hits(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            Vector3 dir = direction.normalized;
            if (dir == Vector3.zero) return hits;
            float[] o = { origin.x, origin.y, origin.z };
            float[] d = { dir.x, dir.y, dir.z };
            foreach (Collider collider in Colliders(layerMask))
            {
                Bounds box = collider.bounds;
                float[] lo = { box.min.x, box.min.y, box.min.z };
                float[] hi = { box.max.x, box.max.y, box.max.z };
                float enter = float.NegativeInfinity;
                float exit = maxDistance;
                int face = -1;
                for (int i = 0; i < 3 && enter <= exit; i++)
                {
                    if (d[i] == 0f)
                    {
                        if (o[i] < lo[i] || o[i] > hi[i]) exit = float.NegativeInfinity;
                        continue;
                    }
                    float near = ((d[i] > 0f ? lo[i] : hi[i]) - o[i]) / d[i];
                    float far = ((d[i] > 0f ? hi[i] : lo[i]) - o[i]) / d[i];
                    if (near > enter)
                    {
                        enter = near;
                        face = i;
                    }
                    exit = Mathf.Min(exit, far);
                }
                if (face < 0 || enter < 0f || enter > exit) continue;
                float[] normal = new float[3];
                normal[face] = d[face] > 0f ? -1f : 1f;
                hits.Add(new RaycastHit { point = origin + dir * enter, normal = new Vector3(normal[0], normal[1], normal[2]), distance = enter, collider = collider });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits;
        }

        // The fixed step: bodies move (up to what they run into), then the trigger pairs that began
        // or stopped overlapping are reported to both sides.
        internal static void Simulate(float step)
        {
            // The solid colliders of the scene (on no body), which no body's move changes: their
            // bounds looked up once for the step.
            var solid = new List<Bounds>();
            foreach (Collider other in Colliders(AllLayers))
            {
                if (!other.isTrigger && other.GetComponentInParent<Rigidbody>() == null) solid.Add(other.bounds);
            }
            foreach (Rigidbody body in Engine.Live<Rigidbody>())
            {
                if (body.isKinematic) continue;
                Vector3 move = body.velocity * step;
                RigidbodyConstraints frozen = body.constraints;
                if ((frozen & RigidbodyConstraints.FreezePositionX) != 0) move.x = 0f;
                if ((frozen & RigidbodyConstraints.FreezePositionY) != 0) move.y = 0f;
                if ((frozen & RigidbodyConstraints.FreezePositionZ) != 0) move.z = 0f;
                body.transform.position += Stop(body, move, solid);
                body.velocity *= Mathf.Clamp01(1f - body.drag * step);
            }

            // Each collider's bounds and body, looked up once for the step.
            var colliders = new List<Collider>(Colliders(AllLayers));
            var bounds = colliders.ConvertAll(c => c.bounds);
            var bodies = colliders.ConvertAll(c => c.GetComponentInParent<Rigidbody>());
            var touching = new HashSet<KeyValuePair<Collider, Collider>>();
            var colliding = new HashSet<KeyValuePair<Collider, Collider>>();
            for (int t = 0; t < colliders.Count; t++)
            {
                Collider trigger = colliders[t];
                // Two solid colliders of other bodies, one of them moved by physics, collide as they overlap.
                if (!trigger.isTrigger && bodies[t] != null && !bodies[t].isKinematic)
                {
                    for (int o = 0; o < colliders.Count; o++)
                    {
                        if (colliders[o].isTrigger || bodies[o] == bodies[t] || (bodies[o] != null && !bodies[o].isKinematic && o < t) || !Overlap(bounds[t], bounds[o])) continue;
                        colliding.Add(new KeyValuePair<Collider, Collider>(trigger, colliders[o]));
                    }
                }
                if (!trigger.isTrigger) continue;
                for (int o = 0; o < colliders.Count; o++)
                {
                    Collider other = colliders[o];
                    if (o == t || (other.isTrigger && other.GetInstanceID() < trigger.GetInstanceID())) continue;
                    if ((bodies[t] == null && bodies[o] == null) || bodies[t] == bodies[o] || !Overlap(bounds[t], bounds[o])) continue;
                    touching.Add(new KeyValuePair<Collider, Collider>(trigger, other));
                }
            }
            s_touching = ReportChanges(s_touching, touching, "OnTriggerEnter", "OnTriggerExit");
            s_colliding = ReportChanges(s_colliding, colliding, "OnCollisionEnter", "OnCollisionExit");
        }

        // Reports the pairs that began touching with enter and those that stopped with exit, and
        // returns the pairs touching now. A collider that was disabled or destroyed while touching
        // reports no exit, as in Unity.
        static HashSet<KeyValuePair<Collider, Collider>> ReportChanges(HashSet<KeyValuePair<Collider, Collider>> before, HashSet<KeyValuePair<Collider, Collider>> now, string enter, string exit)
        {
            foreach (var pair in now)
            {
                if (!before.Contains(pair)) Report(enter, pair.Key, pair.Value);
            }
            foreach (var pair in before)
            {
                if (!now.Contains(pair) && Enabled(pair.Key) && Enabled(pair.Value)) Report(exit, pair.Key, pair.Value);
            }
            return now;
        }

        // The body's move up to where one of its solid colliders would enter, by world bounds, a solid
        // collider of the scene (one on no body) that it was not already inside: there the move and the
        // body's velocity into that collider are dropped, and the rest of the move goes on along it.
        static Vector3 Stop(Rigidbody body, Vector3 move, List<Bounds> solid)
        {
            var own = new List<Bounds>();
            foreach (Collider collider in body.GetComponentsInChildren<Collider>())
            {
                if (collider.enabled && !collider.isTrigger && collider.GetComponentInParent<Rigidbody>() == body) own.Add(collider.bounds);
            }
            Vector3 moved = Vector3.zero;
            for (int pass = 0; pass < 3 && own.Count > 0 && move != Vector3.zero; pass++)
            {
                float[] m = { move.x, move.y, move.z };
                float[] v = { body.velocity.x, body.velocity.y, body.velocity.z };
                float stop = 1f;
                int face = -1;
                foreach (Bounds b in solid)
                {
                    foreach (Bounds start in own)
                    {
                        Bounds a = new Bounds(start.center + moved, start.size);
                        // The share of the move over which the boxes overlap on every axis.
                        float[] lo = { b.min.x - a.max.x, b.min.y - a.max.y, b.min.z - a.max.z };
                        float[] hi = { b.max.x - a.min.x, b.max.y - a.min.y, b.max.z - a.min.z };
                        float enter = 0f;
                        float exit = 1f;
                        int axis = -1;
                        for (int i = 0; i < 3 && enter < exit; i++)
                        {
                            if (m[i] == 0f)
                            {
                                if (lo[i] >= 0f || hi[i] <= 0f) exit = 0f;
                                continue;
                            }
                            float near = (m[i] > 0f ? lo[i] : hi[i]) / m[i];
                            if (near >= enter)
                            {
                                enter = near;
                                axis = i;
                            }
                            exit = Mathf.Min(exit, (m[i] > 0f ? hi[i] : lo[i]) / m[i]);
                        }
                        // Already inside (entered before the move) or never entering: no stop.
                        if (axis < 0 || enter >= exit || enter >= stop) continue;
                        stop = enter;
                        face = axis;
                    }
                }
                if (face < 0) return moved + move;
                moved += move * stop;
                m[face] = 0f;
                v[face] = 0f;
                body.velocity = new Vector3(v[0], v[1], v[2]);
                move = new Vector3(m[0], m[1], m[2]) * (1f - stop);
            }
            return moved;
        }

        static bool Enabled(Collider collider)
        {
            return collider && collider.enabled && collider.gameObject.activeInHierarchy;
        }

        // Both colliders' objects hear of the other (a collision of it), and so does a body the collider belongs to.
        static void Report(string message, Collider a, Collider b)
        {
            foreach (var side in new[] { new KeyValuePair<Collider, Collider>(a, b), new KeyValuePair<Collider, Collider>(b, a) })
            {
                if (!side.Key) continue;
                GameObject self = side.Key.gameObject;
                object other = message.StartsWith("OnCollision") ? new Collision { collider = side.Value } : (object)side.Value;
                self.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
                Rigidbody body = side.Key.GetComponentInParent<Rigidbody>();
                if (body != null && body.gameObject != self) body.gameObject.SendMessage(message, other, SendMessageOptions.DontRequireReceiver);
            }
        }
    }

    public class Collider2D : Behaviour
    {
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = new Vector2(1f, 1f);
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; set; }
    }

    public static class Physics2D
    {
        public const int DefaultRaycastLayers = -5;

        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            if (direction != Vector2.zero) return default(RaycastHit2D);
            foreach (BoxCollider2D box in Engine.Live<BoxCollider2D>())
            {
                if (!box.enabled || !box.gameObject.activeInHierarchy || (layerMask & (1 << box.gameObject.layer)) == 0) continue;
                Vector3 center = box.transform.position;
                if (Mathf.Abs(origin.x - center.x) <= box.size.x * 0.5f && Mathf.Abs(origin.y - center.y) <= box.size.y * 0.5f) return new RaycastHit2D { collider = box };
            }
            return default(RaycastHit2D);
        }
    }
}
