// Stand-in for the Unity engine's 2D physics (not the engine itself): bodies, joints and colliders
// with no simulation. Raycast and IsTouchingLayers answer from the colliders' world shapes.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody2D : Component
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1;
        public bool isKinematic;
        /// <summary>
        /// Velocity changes at once here, even on a kinematic body, whereas Unity applies the force
        /// at the next physics step and ignores it on kinematic bodies.
        /// </summary>
        public void AddForce(Vector2 force) => velocity = velocity + force * (Time.fixedDeltaTime / mass);
        /// <summary>
        /// Divides by mass, where Unity divides by the body's rotational inertia.
        /// </summary>
        public void AddTorque(float torque) => angularVelocity += torque * Time.fixedDeltaTime / mass;
    }

    public struct JointMotor2D
    {
        public float motorSpeed;
        public float maxMotorTorque;
    }

    public class Joint2D : Behaviour
    {
        public Rigidbody2D connectedBody;
        public float breakForce = float.PositiveInfinity;
        public float breakTorque = float.PositiveInfinity;
    }

    public class WheelJoint2D : Joint2D
    {
        public JointMotor2D motor;
        public bool useMotor;
        /// <summary>The motor's speed while the motor is on, else still.</summary>
        public float jointSpeed => useMotor ? motor.motorSpeed : 0;
    }

    public class FixedJoint2D : Joint2D
    {
        public float frequency;
    }

    public class Collider2D : Behaviour
    {
        internal virtual Vector2[] WorldPoints() => new Vector2[0];
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        /// <summary>
        /// The centre is the object's position and the radius is not scaled here; Unity adds the
        /// collider's offset and scales the radius with the transform.
        /// </summary>
        internal Vector2 Center => transform.position;
    }

    public class PolygonCollider2D : Collider2D
    {
        public List<Vector2[]> paths = new List<Vector2[]>();
        public int pathCount => paths.Count;
        public Vector2[] GetPath(int index) => paths[index];
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = points;
        }
        /// <summary>
        /// Only the first path is used here, while Unity's collider covers every path.
        /// </summary>
        internal override Vector2[] WorldPoints() => paths.Count == 0 ? new Vector2[0] : paths[0].Select(p => (Vector2)transform.TransformPoint(p)).ToArray();
    }

    public class Collision2D
    {
        public Collider2D collider;
        public GameObject gameObject => collider.gameObject;
        public Collision2D(Collider2D collider) { this.collider = collider; }
    }

    public struct LayerMask
    {
        public int value;
        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;
        public float distance;
        public static implicit operator bool(RaycastHit2D hit) => hit.collider != null;
    }

    public static class Physics2D
    {
        /// <summary>How near two shapes count as touching, as the engine's contact offset.</summary>
        public const float ContactOffset = 0.02f;

        private static IEnumerable<Collider2D> OnLayers(int layerMask) =>
            Host.SceneObjects().Where(g => g.activeInHierarchy && (layerMask & (1 << g.layer)) != 0).SelectMany(g => g.components.OfType<Collider2D>()).Where(c => c.enabled);

        /// <summary>The nearest collider on the mask's layers that the ray meets within distance; a ray starting inside one meets it at once.</summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask)
        {
            RaycastHit2D best = new RaycastHit2D { distance = float.PositiveInfinity };
            foreach (Collider2D c in OnLayers(layerMask))
            {
                float t = RayDistance(origin, direction, c);
                if (t <= distance && t < best.distance) best = new RaycastHit2D { collider = c, distance = t };
            }
            return best;
        }

        public static bool IsTouchingLayers(Collider2D collider, int layerMask) =>
            OnLayers(layerMask).Any(other => other != collider && Gap(collider, other) <= ContactOffset);

        private static float RayDistance(Vector2 origin, Vector2 direction, Collider2D c)
        {
            if (c is CircleCollider2D circle)
            {
                Vector2 d = origin - circle.Center;
                float b = Vector2.Dot(d, direction), k = Vector2.Dot(d, d) - circle.radius * circle.radius;
                if (k <= 0) return 0;
                float disc = b * b - k;
                return disc < 0 || -b < 0 ? float.PositiveInfinity : -b - (float)Math.Sqrt(disc);
            }
            Vector2[] poly = c.WorldPoints();
            if (Inside(origin, poly)) return 0;
            float nearest = float.PositiveInfinity;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
                float den = Cross(direction, e);
                if (Math.Abs(den) < 1e-9f) continue;
                float t = Cross(a - origin, e) / den, u = Cross(a - origin, direction) / den;
                if (t >= 0 && u >= 0 && u <= 1) nearest = Math.Min(nearest, t);
            }
            return nearest;
        }

        /// <summary>The distance between two shapes' edges, 0 where they overlap.</summary>
        private static float Gap(Collider2D a, Collider2D b)
        {
            if (a is CircleCollider2D ca && b is CircleCollider2D cb)
                return Math.Max(0, (ca.Center - cb.Center).magnitude - ca.radius - cb.radius);
            if (b is CircleCollider2D) return Gap(b, a);
            Vector2[] pb = b.WorldPoints();
            if (a is CircleCollider2D circle)
                return Inside(circle.Center, pb) ? 0 : Math.Max(0, EdgeDistance(circle.Center, pb) - circle.radius);
            Vector2[] pa = a.WorldPoints();
            if (pa.Any(p => Inside(p, pb)) || pb.Any(p => Inside(p, pa))) return 0;
            return Math.Min(pa.Select(p => EdgeDistance(p, pb)).DefaultIfEmpty(float.PositiveInfinity).Min(),
                            pb.Select(p => EdgeDistance(p, pa)).DefaultIfEmpty(float.PositiveInfinity).Min());
        }

        private static float EdgeDistance(Vector2 p, Vector2[] poly)
        {
            float nearest = float.PositiveInfinity;
            for (int i = 0; i < poly.Length; i++)
            {
                Vector2 a = poly[i], e = poly[(i + 1) % poly.Length] - a;
                float t = Mathf.Clamp(Vector2.Dot(p - a, e) / Math.Max(Vector2.Dot(e, e), 1e-9f), 0, 1);
                nearest = Math.Min(nearest, (p - (a + e * t)).magnitude);
            }
            return nearest;
        }

        private static bool Inside(Vector2 p, Vector2[] poly)
        {
            bool inside = false;
            for (int i = 0, j = poly.Length - 1; i < poly.Length; j = i++)
                if ((poly[i].y > p.y) != (poly[j].y > p.y) && p.x < (poly[j].x - poly[i].x) * (p.y - poly[i].y) / (poly[j].y - poly[i].y) + poly[i].x)
                    inside = !inside;
            return inside;
        }

        private static float Cross(Vector2 a, Vector2 b) => a.x * b.y - a.y * b.x;
    }
}
