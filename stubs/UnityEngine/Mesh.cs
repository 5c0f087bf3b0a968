// Stand-in for the engine's meshes and renderers: data is kept, nothing is drawn.
namespace UnityEngine
{
    public sealed class Mesh : Object
    {
        public Vector3[] vertices { get; set; } = new Vector3[0];
        public int[] triangles { get; set; } = new int[0];
        public Vector3[] normals { get; private set; } = new Vector3[0];

        /// <summary>Each vertex gets the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var result = new Vector3[vertices.Length];
            for (int i = 0; i + 2 < triangles.Length; i += 3)
            {
                Vector3 a = vertices[triangles[i]], b = vertices[triangles[i + 1]], c = vertices[triangles[i + 2]];
                Vector3 n = Vector3.Cross(b - a, c - a);
                result[triangles[i]] += n;
                result[triangles[i + 1]] += n;
                result[triangles[i + 2]] += n;
            }
            for (int i = 0; i < result.Length; i++) result[i] = result[i].normalized;
            normals = result;
        }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
    }

    public class MeshRenderer : Renderer
    {
    }
}
