// Stand-in for the Unity engine's 2D physics: layers, circle colliders, trigger enters and circle casts.
using System.Collections.Generic;

namespace UnityEngine
{
    public struct LayerMask
    {
        /// <summary>The project's layer names, set by the host's project settings.</summary>
        public static readonly string[] layerNames = new string[32];
        static LayerMask()
        {
            layerNames[0] = "Default"; layerNames[1] = "TransparentFX"; layerNames[2] = "Ignore Raycast";
            layerNames[4] = "Water"; layerNames[5] = "UI";
        }
        public static int NameToLayer(string layerName) => System.Array.IndexOf(layerNames, layerName);
        public static int GetMask(params string[] names)
        {
            int mask = 0;
            foreach (var n in names) { int l = NameToLayer(n); if (l >= 0) mask |= 1 << l; }
            return mask;
        }
    }

    public class Collider2D : Behaviour
    {
        internal virtual float WorldRadius => 0;
        internal Vector2 WorldCenter => transform.position;
    }

    public class CircleCollider2D : Collider2D
    {
        public float radius = 0.5f;
        internal override float WorldRadius
        {
            get { var s = transform.lossyScale; return radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y)); }
        }
    }

    public class Collision2D
    {
        /// <summary>
        /// Throws in this stub, unlike Unity, which gives the other object in the collision.
        /// </summary>
        public GameObject gameObject => throw new System.NotImplementedException();
    }

    public struct RaycastHit2D
    {
        public Collider2D collider { get; internal set; }
        public Transform transform => collider == null ? null : collider.transform;
        public float distance { get; internal set; }
    }

    public static class Physics2D
    {
        private static readonly bool[,] ignore = new bool[32, 32];
        private static HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

        public static void IgnoreLayerCollision(int layer1, int layer2, bool ignoreCollision = true)
        {
            ignore[layer1, layer2] = ignoreCollision;
            ignore[layer2, layer1] = ignoreCollision;
        }

        private static List<Collider2D> Live()
        {
            var list = new List<Collider2D>();
            foreach (var c in Object.FindObjectsOfType(typeof(Collider2D))) if (((Collider2D)c).enabled) list.Add((Collider2D)c);
            return list;
        }

        /// <summary>Every live collider on a layer of the mask that the circle, swept from origin along direction for distance, touches; nearest first.</summary>
        public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance, int layerMask)
        {
            var dir = direction.normalized;
            var hits = new List<RaycastHit2D>();
            foreach (var c in Live())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
                var center = c.WorldCenter;
                // Closest point of the swept segment to the collider's centre.
                float along = Mathf.Clamp(Vector2Dot(center - origin, dir), 0, distance);
                var closest = origin + dir * along;
                if (Vector2.Distance(closest, center) > radius + c.WorldRadius) continue;
                // Distance here is how far along the sweep the collider's centre projects, not
                // where the circle first touches it as in Unity.
                hits.Add(new RaycastHit2D { collider = c, distance = along });
            }
            hits.Sort((a, b) => a.distance.CompareTo(b.distance));
            return hits.ToArray();
        }

        private static float Vector2Dot(Vector2 a, Vector2 b) => a.x * b.x + a.y * b.y;

        /// <summary>Sends OnTriggerEnter2D to both objects of each pair of colliders that began to overlap this frame.</summary>
        internal static void Step()
        {
            var live = Live();
            var now = new HashSet<(Collider2D, Collider2D)>();
            var enters = new List<(Collider2D, Collider2D)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider2D a = live[i], b = live[j];
                    // Any two overlapping circles on non-ignored layers count here, unlike Unity,
                    // which needs a trigger collider and a Rigidbody2D before it sends
                    // OnTriggerEnter2D.
                    if (a.gameObject == b.gameObject || ignore[a.gameObject.layer, b.gameObject.layer]) continue;
                    if (Vector2.Distance(a.WorldCenter, b.WorldCenter) > a.WorldRadius + b.WorldRadius) continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)) && !touching.Contains((b, a))) enters.Add((a, b));
                }
            touching = now;
            foreach (var (a, b) in enters)
            {
                Notify(a, b);
                Notify(b, a);
            }
        }

        private static void Notify(Collider2D self, Collider2D other)
        {
            if (!self.isActiveAndEnabled || !other.isActiveAndEnabled) return;
            foreach (var c in self.gameObject.components.ToArray())
                if (c is MonoBehaviour mb && mb.isActiveAndEnabled) Engine.Send(mb, "OnTriggerEnter2D", other);
        }

        internal static void Clear() => touching.Clear();
    }
}
