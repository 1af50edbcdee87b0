// Stand-in for the Unity engine (UnityEngine): colliders and picking. No physics engine: 2-D ray casts along z
// are point queries over the enabled 2-D colliders, 3-D ray casts hit box colliders; layers filter.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>Unity's layers, then the game's own (its project settings).</summary>
        static readonly List<string> names = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "cannotTintAll" };
        public int value;
        public static implicit operator int(LayerMask mask) { return mask.value; }
        public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
        public static int NameToLayer(string layerName) { return names.IndexOf(layerName); }
    }

    public class Collider2D : Behaviour
    {
        public bool isTrigger { get; set; }
        public Vector2 offset { get; set; }
        /// <summary>Whether the world point lies inside the collider's shape.</summary>
        public bool OverlapPoint(Vector2 point) { return Contains(transform.InverseTransformPoint(point)); }
        internal virtual bool Contains(Vector2 local) { return false; }
        internal virtual Vector2[] Corners() { return new Vector2[0]; }
        public Bounds bounds
        {
            get
            {
                var corners = Corners().Select(c => (Vector2)transform.TransformPoint(c)).ToArray();
                if (corners.Length == 0) return new Bounds(transform.position, Vector3.zero);
                Vector2 min = new Vector2(corners.Min(c => c.x), corners.Min(c => c.y)), max = new Vector2(corners.Max(c => c.x), corners.Max(c => c.y));
                return new Bounds(new Vector3((min.x + max.x) / 2f, (min.y + max.y) / 2f, transform.position.z), max - min);
            }
        }
    }

    public class BoxCollider2D : Collider2D
    {
        public Vector2 size { get; set; } = Vector2.one;
        internal override bool Contains(Vector2 p)
        {
            return Mathf.Abs(p.x - offset.x) <= size.x / 2f && Mathf.Abs(p.y - offset.y) <= size.y / 2f;
        }
        internal override Vector2[] Corners()
        {
            Vector2 h = size / 2f;
            return new[] { offset - h, offset + h, offset + new Vector2(h.x, -h.y), offset + new Vector2(-h.x, h.y) };
        }
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius { get; set; } = 0.5f;
        internal override bool Contains(Vector2 p) { return (p - offset).magnitude <= radius; }
        internal override Vector2[] Corners() { return new[] { offset - Vector2.one * radius, offset + Vector2.one * radius }; }
    }

    public class PolygonCollider2D : Collider2D
    {
        readonly List<Vector2[]> paths = new List<Vector2[]> { new Vector2[0] };
        public int pathCount { get { return paths.Count; } }
        public Vector2[] points { get { return GetPath(0); } set { SetPath(0, value); } }
        public Vector2[] GetPath(int index) { return (Vector2[])paths[index].Clone(); }
        public void SetPath(int index, Vector2[] points)
        {
            while (paths.Count <= index) paths.Add(new Vector2[0]);
            paths[index] = (Vector2[])points.Clone();
        }
        internal override bool Contains(Vector2 p)
        {
            bool inside = false;
            foreach (var path in paths)
                for (int i = 0, j = path.Length - 1; i < path.Length; j = i++)
                {
                    Vector2 a = path[i] + offset, b = path[j] + offset;
                    if ((a.y > p.y) != (b.y > p.y) && p.x < (b.x - a.x) * (p.y - a.y) / (b.y - a.y) + a.x) inside = !inside;
                }
            return inside;
        }
        internal override Vector2[] Corners() { return paths.SelectMany(p => p).Select(p => p + offset).ToArray(); }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Vector2 point { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics2D
    {
        /// <summary>Casts along z (or not at all) are point queries: every enabled collider that contains the point.</summary>
        public static RaycastHit2D[] RaycastAll(Vector2 origin, Vector2 direction)
        {
            // The direction is ignored and no layer mask is applied, so colliders on the "Ignore
            // Raycast" layer are hit too; Unity's default mask for this call skips that layer.
            return Object.FindObjectsOfType<Collider2D>().Where(c => c.enabled && c.OverlapPoint(origin))
                .Select(c => new RaycastHit2D { collider = c, point = origin }).ToArray();
        }
    }

    public class Collider : Behaviour
    {
        public bool isTrigger { get; set; }
        public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        /// <summary>
        /// The box's rotation is ignored here, so a rotated box keeps an axis-aligned size of
        /// lossyScale times size; Unity's bounds are the world-space box that encloses the rotated
        /// collider.
        /// </summary>
        public override Bounds bounds { get { return new Bounds(transform.TransformPoint(center), Vector3.Scale(transform.lossyScale, size)); } }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public float distance { get; internal set; }
        public Transform transform { get { return collider.transform; } }
    }

    public static class Physics
    {
        /// <summary>Rays along z (as cameras cast them) against the enabled colliders on the mask's layers, nearest first.</summary>
        public static RaycastHit[] RaycastAll(Ray ray, float maxDistance, int layerMask)
        {
            var hits = new List<RaycastHit>();
            foreach (var c in Object.FindObjectsOfType<Collider>())
            {
                if (!c.enabled || (layerMask & (1 << c.gameObject.layer)) == 0) continue;
                Bounds b = c.bounds;
                // The distance reaches the plane through the box's centre rather than its front
                // face, as Unity's hit would. For example, a ray from z = -10 along +z meets a box
                // centred at z = 0 with size 2 at distance 10 here, not at 9.
                float distance = (b.center.z - ray.origin.z) / (ray.direction.z != 0f ? ray.direction.z : 1f);
                Vector3 p = ray.origin + ray.direction * distance;
                if (distance >= 0f && distance <= maxDistance && p.x >= b.min.x && p.x <= b.max.x && p.y >= b.min.y && p.y <= b.max.y)
                    hits.Add(new RaycastHit { collider = c, point = p, distance = distance });
            }
            return hits.OrderBy(h => h.distance).ToArray();
        }
    }
}
