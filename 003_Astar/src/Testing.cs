using Unity.Mathematics;
using UnityEngine;

public class Testing : MonoBehaviour
{
    public static GraphTriangle[] navTriangles;
    public static float3[] tmp = null;

    void Update()
    {
        // Includes this object's own renderer and only active children. With none found, the
        // previously published points are left as they were.
        MeshRenderer[] meshRenderers = GetComponentsInChildren<MeshRenderer>();
        if (meshRenderers.Length>0) {
            System.Collections.Generic.List<float3> points = new System.Collections.Generic.List<float3>();
            for (int i = 0; i < meshRenderers.Length; i++)
            {
                MeshRenderer meshRenderer = meshRenderers[i];
                points.Add(meshRenderer.transform.position);
            }
            NavigationGraphCommandTesting.points = points.ToArray();
        }
    }

    Mesh mesh;
    System.Collections.Generic.List<Mesh> meshes = new System.Collections.Generic.List<Mesh>();
    public void OnDrawGizmos()
    {
        // The meshes of the last pass have been drawn by now, so they are freed here.
        for (int i = 0; i < meshes.Count; i++)
        {
            DestroyImmediate(meshes[i]);
        }
        meshes.Clear();
        if (navTriangles==null) {
            return;
        }

        {
            //vertex order
            Color color = Color.green;
            color.a = 0.25f;
            Gizmos.color = color;
            // Each triangle is drawn again below with winding 0,2,1, so it shows from either side
            // whichever way it faces. A new Mesh is built per triangle on every gizmo pass and
            // freed on the next.
            for (int i = 0; i < navTriangles.Length; i++)
            {
                GraphTriangle graphTriangle = navTriangles[i];
                mesh = new Mesh();
                mesh.vertices = new Vector3[] { graphTriangle.vertex1, graphTriangle.vertex2, graphTriangle.vertex3 };
                mesh.triangles = new int[] { 0, 1, 2 };
                mesh.RecalculateNormals();
                Gizmos.DrawMesh(mesh);
                meshes.Add(mesh);
            }

            //reversed vertex order
            for (int i = 0; i < navTriangles.Length; i++)
            {
                GraphTriangle graphTriangle = navTriangles[i];
                mesh = new Mesh();
                mesh.vertices = new Vector3[] { graphTriangle.vertex1, graphTriangle.vertex2, graphTriangle.vertex3 };
                mesh.triangles = new int[] { 0, 2, 1 };
                mesh.RecalculateNormals();
                Gizmos.DrawMesh(mesh);
                meshes.Add(mesh);
            }
        }

        {
            // Returning here ends the method, but only after the triangles above are drawn.
            if (tmp==null) {
                return;
            }
            Gizmos.color = Color.red;
            for (int i = 0; i < tmp.Length; i++)
            {
                Gizmos.DrawSphere(tmp[i], 0.05f);
            }
        }
    }
}
