// Stand-in for the Unity engine: a camera whose rays go straight into the screen, box colliders,
// layers and Physics.Raycast against them.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        internal static Camera s_main;

        /// <summary>The engine's main camera: screen x and y are world x and y, looking along +z.</summary>
        public static Camera main
        {
            get
            {
                // Creates a camera when none exists, where Unity returns null if no enabled camera
                // is tagged MainCamera.
                if (s_main == null) s_main = new GameObject("Main Camera", true).AddComponent<Camera>();
                return s_main;
            }
        }

        /// <summary>
        /// Unlike Unity, the ray ignores the camera's transform and projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) { return new Ray(new Vector3(position.x, position.y, 0), Vector3.forward); }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;

        internal virtual bool Intersect(Ray ray, out float distance) { distance = 0; return false; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;

        /// <summary>Slab test against the box at the transform's position.</summary>
        internal override bool Intersect(Ray ray, out float distance)
        {
            Vector3 c = transform.position;
            float[] o = { ray.origin.x, ray.origin.y, ray.origin.z };
            float[] d = { ray.direction.x, ray.direction.y, ray.direction.z };
            float[] lo = { c.x - size.x / 2, c.y - size.y / 2, c.z - size.z / 2 };
            float[] hi = { c.x + size.x / 2, c.y + size.y / 2, c.z + size.z / 2 };
            // With tmin starting at 0, a ray that begins inside the box hits at distance 0, where
            // Unity's raycasts miss colliders they start in; rotation, scale and a center offset
            // are ignored too.
            float tmin = 0, tmax = float.MaxValue;
            distance = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(d[i]) < 1e-9f)
                {
                    if (o[i] < lo[i] || o[i] > hi[i]) return false;
                    continue;
                }
                float t1 = (lo[i] - o[i]) / d[i], t2 = (hi[i] - o[i]) / d[i];
                tmin = Math.Max(tmin, Math.Min(t1, t2));
                tmax = Math.Min(tmax, Math.Max(t1, t2));
                if (tmin > tmax) return false;
            }
            distance = tmin;
            return true;
        }
    }

    public class Rigidbody : Component
    {
        public bool isKinematic { get; set; }
    }

    public struct LayerMask
    {
        static readonly Dictionary<string, int> s_layers = new Dictionary<string, int>
        {
            { "Default", 0 }, { "TransparentFX", 1 }, { "Ignore Raycast", 2 }, { "Water", 4 }, { "UI", 5 }
        };

        int m_Mask;

        public int value { get { return m_Mask; } set { m_Mask = value; } }

        public static implicit operator LayerMask(int intVal) { return new LayerMask { m_Mask = intVal }; }

        /// <summary>Unity's built-in layers by name; any other name gets the next free user layer (8 on).</summary>
        public static int NameToLayer(string layerName)
        {
            int layer;
            if (!s_layers.TryGetValue(layerName, out layer))
            {
                // Unity returns -1 for an undefined name, but here each new name gets the next
                // layer: 8 + 5 - 5 = 8 for the first, then 9.
                layer = 8 + s_layers.Count - 5;
                s_layers[layerName] = layer;
            }
            return layer;
        }
    }

    public static class Physics
    {
        /// <summary>The nearest enabled collider of an active object on the masked layers within maxDistance.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = new RaycastHit();
            bool found = false;
            foreach (Component c in EngineHost.FindAll(typeof(Collider)))
            {
                Collider col = (Collider)c;
                float d;
                if (!col.enabled || (layerMask & (1 << col.gameObject.layer)) == 0) continue;
                if (!col.Intersect(ray, out d) || d > maxDistance || (found && d >= hitInfo.distance)) continue;
                hitInfo = new RaycastHit { collider = col, distance = d, point = ray.GetPoint(d) };
                found = true;
            }
            return found;
        }
    }
}
