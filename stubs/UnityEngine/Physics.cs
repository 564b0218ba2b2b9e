// Stand-in for the Unity engine: bodies, box colliders and raycasts. Boxes stay axis-aligned, size
// around the transform's position plus center; there are no collisions, only triggers.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public bool isKinematic;
        public float maxAngularVelocity;
    }

    public class Collider : Component
    {
        public bool enabled = true;
        public bool isTrigger;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = new Vector3(1, 1, 1);

        internal Vector3 Min
        {
            get
            {
                return transform.position + center - size * 0.5f;
            }
        }

        internal bool Overlaps(BoxCollider other)
        {
            Vector3 a = Min, b = other.Min;
            return a.x < b.x + other.size.x && b.x < a.x + size.x
                && a.y < b.y + other.size.y && b.y < a.y + size.y
                && a.z < b.z + other.size.z && b.z < a.z + size.z;
        }

        /// <summary>
        /// Distance along the ray to the box; a ray that starts inside hits at 0.
        /// </summary>
        internal bool Hit(Ray ray, out float distance)
        {
            Vector3 min = Min, max = min + size;
            float[] origin = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] direction = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] low = { min.x, min.y, min.z };
            float[] high = { max.x, max.y, max.z };
            float near = 0, far = float.MaxValue;
            for (int i = 0; i < 3; i++)
            {
                if (direction[i] == 0)
                {
                    if (origin[i] < low[i] || origin[i] > high[i])
                    {
                        far = -1;
                    }
                    continue;
                }
                float t1 = (low[i] - origin[i]) / direction[i];
                float t2 = (high[i] - origin[i]) / direction[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far;
        }
    }

    public struct Ray
    {
        public Vector3 origin;
        public Vector3 direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Collider collider;
    }

    public static class LayerMask
    {
        private static readonly string[] layers = { "Default", "", "", "", "", "", "", "", "", "Crates" };

        public static int GetMask(params string[] layerNames)
        {
            return layerNames.Sum(n => 1 << Array.IndexOf(layers, n));
        }
    }

    public static class Physics
    {
        private static HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance, int layerMask)
        {
            return Raycast(new Ray(origin, direction), out _, maxDistance, layerMask);
        }

        public static bool Raycast(Ray ray, float maxDistance, int layerMask)
        {
            return Raycast(ray, out _, maxDistance, layerMask);
        }

        /// <summary>
        /// The nearest enabled box on a layer of the mask within maxDistance.
        /// </summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            float nearest = maxDistance;
            foreach (BoxCollider box in Object.FindObjectsOfType<BoxCollider>())
            {
                // Only BoxCollider objects are tested here. A ray starting inside a box hits it at
                // 0, whereas Unity's raycasts do not detect a collider that contains the ray's
                // origin.
                if (box.enabled && (layerMask & 1 << box.gameObject.layer) != 0 && box.Hit(ray, out float distance) && distance <= nearest)
                {
                    nearest = distance;
                    hitInfo.collider = box;
                }
            }
            return !(hitInfo.collider is null);
        }

        /// <summary>
        /// Moves the bodies, then tells both objects of each trigger pair that starts or stops
        /// overlapping. A destroyed object is not told.
        /// </summary>
        internal static void Step(float deltaTime)
        {
            foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
            {
                // Bodies here move only by their velocity, with no gravity, unlike Unity, where a
                // non-kinematic Rigidbody falls unless useGravity is off.
                body.transform.position += body.velocity * deltaTime;
            }
            BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>().Where(b => b.enabled).ToArray();
            HashSet<(BoxCollider, BoxCollider)> now = new HashSet<(BoxCollider, BoxCollider)>();
            foreach (BoxCollider a in boxes)
            {
                // Trigger pairs form here without any Rigidbody, while Unity sends trigger
                // messages only when at least one of the two objects has a Rigidbody.
                foreach (BoxCollider b in boxes.Where(b => b.gameObject != a.gameObject && (a.isTrigger || b.isTrigger) && a.Overlaps(b)))
                {
                    now.Add((a, b));
                }
            }
            foreach ((BoxCollider a, BoxCollider b) in now.Except(touching))
            {
                Host.Send(a.gameObject, "OnTriggerEnter", b);
            }
            foreach ((BoxCollider a, BoxCollider b) in touching.Except(now).Where(p => p.Item1 != null && p.Item2 != null))
            {
                Host.Send(a.gameObject, "OnTriggerExit", b);
            }
            touching = now;
        }
    }
}
