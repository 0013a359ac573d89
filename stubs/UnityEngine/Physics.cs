// Stand-in for Unity's physics queries: colliders found by their object's position and layer.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        public int value { get; set; }

        public static implicit operator int(LayerMask mask) => mask.value;
        public static implicit operator LayerMask(int value) => new LayerMask { value = value };
    }

    public class Collider : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
    }

    public class BoxCollider : Collider
    {
        [field: SerializeField] public Vector3 size { get; set; } = Vector3.one;
        [field: SerializeField] public Vector3 center { get; set; }
    }

    public static class Physics
    {
        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = -1)
        {
            return Overlap(layerMask, p => (p - position).sqrMagnitude <= radius * radius);
        }

        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask = -1)
        {
            Quaternion inverse = Quaternion.Inverse(orientation);
            return Overlap(layerMask, p =>
            {
                Vector3 local = inverse * (p - center);
                return Mathf.Abs(local.x) <= halfExtents.x && Mathf.Abs(local.y) <= halfExtents.y && Mathf.Abs(local.z) <= halfExtents.z;
            });
        }

        private static Collider[] Overlap(int layerMask, Func<Vector3, bool> inside)
        {
            var found = new List<Collider>();
            foreach (Component c in Engine._components)
            {
                // Only the object's transform position is tested against the sphere or box, so
                // collider size, center and shape are ignored, unlike Unity, which tests the
                // collider's volume.
                if (c is Collider collider && collider.enabled && !c._dying && c.gameObject._live
                    && (layerMask & (1 << c.gameObject.layer)) != 0 && inside(c.transform.position))
                {
                    found.Add(collider);
                }
            }
            return found.ToArray();
        }
    }
}
