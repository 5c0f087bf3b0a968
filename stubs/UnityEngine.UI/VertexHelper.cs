// Stand-in for UnityEngine.UI.VertexHelper (Unity UI): the vertices a Graphic builds for its mesh.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private readonly List<UIVertex> m_Vertices = new List<UIVertex>();

        public int currentVertCount => m_Vertices.Count;

        public void Clear() => m_Vertices.Clear();

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = m_Vertices[i];

        public void AddVert(UIVertex v) => m_Vertices.Add(v);

        public void AddVert(Vector3 position, Color32 color) => m_Vertices.Add(new UIVertex { position = position, color = color });
    }
}
