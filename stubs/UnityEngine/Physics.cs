// Stand-in for the Unity engine (UnityEngine physics): a Rigidbody moves its transform by its
// velocity each frame (no collisions are computed); Raycast hits the horizontal plane of an
// active Collider on a layer in the mask.
using System;

namespace UnityEngine
{
    [Flags]
    public enum RigidbodyConstraints { FreezeRotationX = 16, FreezeRotationZ = 64 }

    public class Rigidbody : Component
    {
        public Vector3 velocity, angularVelocity;
        public bool isKinematic;
        public RigidbodyConstraints constraints;
    }

    public class Collider : Component { public bool enabled = true; }
    public class BoxCollider : Collider { }
    public class CapsuleCollider : Collider { }

    public struct ContactPoint
    {
        public Collider otherCollider;
    }

    // what a host passes to OnCollision*: the other collider and the contacts
    public class Collision
    {
        public Collider collider;
        public ContactPoint[] contacts = new ContactPoint[0];
        public Transform transform => collider?.transform;
        public Rigidbody rigidbody => collider?.GetComponent<Rigidbody>();
    }

    public struct RaycastHit
    {
        public Vector3 point;
        public float distance;
        public Collider collider;
    }

    public static class LayerMask
    {
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "ground" };
        public static int NameToLayer(string name) => Array.IndexOf(names, name);
    }

    public static class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = float.PositiveInfinity, int layerMask = ~4)
        {
            hit = default;
            bool got = false;
            foreach (var c in Engine.comps.ToArray())
            {
                if (!(c is Collider col) || c.dead || !col.enabled || !c.gameObject.activeInHierarchy || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                if (Math.Abs(ray.direction.y) < 1e-6f) continue;
                float d = (c.transform.position.y - ray.origin.y) / ray.direction.y;
                if (d < 0 || d > maxDistance || got && d >= hit.distance) continue;
                hit = new RaycastHit { point = ray.GetPoint(d), distance = d, collider = col };
                got = true;
            }
            return got;
        }
    }
}
