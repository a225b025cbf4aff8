// Stand-in for Unity's physics and camera: colliders, Physics.OverlapBox (an oriented-box test against
// the colliders on the masked layers), Rigidbody (its settings only: nothing is simulated), LayerMask
// with this project's layers, and a perspective Camera for WorldToScreenPoint.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Collider : Component
    {
        /// <summary>The collider as a box in its object's space: the mesh's bounds.</summary>
        internal virtual (Vector3 centre, Vector3 size) LocalBox()
        {
            // Every collider except a BoxCollider, MeshCollider included, counts here as the box
            // around its mesh's vertices, or a unit cube with no mesh. Unity tests the collider's
            // own shape instead.
            Mesh m = GetComponent<MeshFilter>()?.mesh;
            if (m == null || m.vertices.Length == 0) return (Vector3.zero, Vector3.one);
            Vector3 min = new Vector3(m.vertices.Min(v => v.x), m.vertices.Min(v => v.y), m.vertices.Min(v => v.z));
            Vector3 max = new Vector3(m.vertices.Max(v => v.x), m.vertices.Max(v => v.y), m.vertices.Max(v => v.z));
            return ((min + max) / 2, max - min);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
        internal override (Vector3 centre, Vector3 size) LocalBox() => (center, size);
    }

    public class MeshCollider : Collider
    {
        public bool convex;
    }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
        /// <summary>
        /// The body is empty here. In Unity this pushes the body away from explosionPosition, with
        /// the force falling off over explosionRadius.
        /// </summary>
        public void AddExplosionForce(float explosionForce, Vector3 explosionPosition, float explosionRadius) { }
    }

    public static class LayerMask
    {
        /// <summary>The project's layers: Unity's built-in ones and "BeSlicer" at 8.</summary>
        static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BeSlicer" };
        public static int NameToLayer(string layerName) => Array.IndexOf(names, layerName);
        public static int GetMask(params string[] layerNames) => layerNames.Aggregate(0, (m, n) => m | 1 << NameToLayer(n));
    }

    public static class Physics
    {
        public static Collider[] OverlapBox(Vector3 center, Vector3 halfExtents, Quaternion orientation, int layerMask)
        {
            Vector3[] axes = { orientation * Vector3.right, orientation * Vector3.up, orientation * Vector3.forward };
            List<Collider> hits = new List<Collider>();
            foreach (GameObject g in EngineLoop.Objects.Where(g => g.activeInHierarchy && (layerMask & 1 << g.layer) != 0))
                foreach (Collider c in g.GetComponents<Collider>())
                {
                    (Vector3 centre, Vector3 size) = c.LocalBox();
                    Transform t = g.transform;
                    Vector3[] other = { t.rotation * Vector3.right, t.rotation * Vector3.up, t.rotation * Vector3.forward };
                    if (Overlap(center, axes, halfExtents, t.TransformPoint(centre), other, Vector3.Scale(size / 2, t.lossyScale)))
                        hits.Add(c);
                }
            return hits.ToArray();
        }

        /// <summary>Separating axis test of two oriented boxes.</summary>
        static bool Overlap(Vector3 ca, Vector3[] a, Vector3 ea, Vector3 cb, Vector3[] b, Vector3 eb)
        {
            IEnumerable<Vector3> tests = a.Concat(b).Concat(a.SelectMany(x => b.Select(y => Vector3.Cross(x, y))));
            Vector3 d = cb - ca;
            foreach (Vector3 axis in tests.Where(x => x.sqrMagnitude > 1e-8f))
            {
                float ra = 0, rb = 0;
                for (int i = 0; i < 3; i++)
                {
                    ra += Math.Abs(ea[i]) * Math.Abs(Vector3.Dot(a[i], axis));
                    rb += Math.Abs(eb[i]) * Math.Abs(Vector3.Dot(b[i], axis));
                }
                if (Math.Abs(Vector3.Dot(d, axis)) > ra + rb) return false;
            }
            return true;
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60;

        /// <summary>The first active camera tagged MainCamera.</summary>
        public static Camera main =>
            EngineLoop.Objects.Where(g => g.tag == "MainCamera" && g.activeInHierarchy).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float focal = Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);
            return new Vector3(Screen.width / 2f + v.x * focal / v.z, Screen.height / 2f + v.y * focal / v.z, v.z);
        }
    }
}
