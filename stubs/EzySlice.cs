// Stand-in for the EzySlice package: Slice cuts the object's mesh triangles by a plane given in world
// space; null when the plane misses the mesh. The hulls are new objects placed where the original is.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace EzySlice
{
    public static class SlicerExtensions
    {
        /// <summary>
        /// crossSectionMaterial is ignored and no cap is built, so each hull is left open along the
        /// cut; EzySlice fills the cut face with that material.
        /// </summary>
        public static SlicedHull Slice(this GameObject obj, Vector3 position, Vector3 direction, Material crossSectionMaterial)
        {
            Mesh mesh = obj.GetComponent<MeshFilter>()?.mesh;
            if (mesh == null) return null;
            Transform t = obj.transform;
            Vector3 point = t.InverseTransformPoint(position);
            Vector3 normal = Vector3.Scale(Quaternion.Inverse(t.rotation) * direction, t.lossyScale);
            float[] side = mesh.vertices.Select(v => Vector3.Dot(v - point, normal)).ToArray();
            if (!side.Any(d => d > 1e-5f) || !side.Any(d => d < -1e-5f)) return null;
            return new SlicedHull(Cut(mesh, point, normal, 1), Cut(mesh, point, normal, -1));
        }

        /// <summary>The part of the mesh on one side of the plane: each triangle clipped, then fanned.</summary>
        static Mesh Cut(Mesh mesh, Vector3 point, Vector3 normal, float sign)
        {
            List<Vector3> vertices = new List<Vector3>();
            for (int i = 0; i < mesh.triangles.Length; i += 3)
            {
                List<Vector3> kept = new List<Vector3>();
                for (int k = 0; k < 3; k++)
                {
                    Vector3 a = mesh.vertices[mesh.triangles[i + k]], b = mesh.vertices[mesh.triangles[i + (k + 1) % 3]];
                    float da = sign * Vector3.Dot(a - point, normal), db = sign * Vector3.Dot(b - point, normal);
                    if (da >= 0) kept.Add(a);
                    if (da >= 0 != db >= 0) kept.Add(a + (b - a) * (da / (da - db)));
                }
                for (int k = 1; k + 1 < kept.Count; k++) vertices.AddRange(new[] { kept[0], kept[k], kept[k + 1] });
            }
            return new Mesh { vertices = vertices.ToArray(), triangles = Enumerable.Range(0, vertices.Count).ToArray() };
        }
    }

    public class SlicedHull
    {
        readonly Mesh upper, lower;

        internal SlicedHull(Mesh upper, Mesh lower)
        {
            this.upper = upper;
            this.lower = lower;
        }

        public GameObject CreateUpperHull(GameObject original, Material crossSectionMaterial) => Create(original, upper, "Upper_Hull");
        public GameObject CreateLowerHull(GameObject original, Material crossSectionMaterial) => Create(original, lower, "Lower_Hull");

        /// <summary>
        /// The hull gets only a MeshFilter, without the MeshRenderer and materials that EzySlice
        /// gives its hulls.
        /// </summary>
        static GameObject Create(GameObject original, Mesh mesh, string name)
        {
            GameObject hull = new GameObject(name);
            hull.AddComponent<MeshFilter>().mesh = mesh;
            hull.transform.position = original.transform.position;
            hull.transform.rotation = original.transform.rotation;
            hull.transform.localScale = original.transform.lossyScale;
            return hull;
        }
    }
}
