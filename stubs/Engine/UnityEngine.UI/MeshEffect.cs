// Stand-in for the Unity engine (UnityEngine.UI BaseMeshEffect, VertexHelper, UIVertex): a mesh of vertices and triangle indices.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    /// <summary>
    /// Only position, color and uv0 are kept; Unity's UIVertex also carries normal, tangent and
    /// further uv channels.
    /// </summary>
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
        public Vector4 uv0;
    }
}

namespace UnityEngine.UI
{
    public class VertexHelper
    {
        private List<UIVertex> verts = new List<UIVertex>();
        private List<int> indices = new List<int>();

        public int currentVertCount
        {
            get { return verts.Count; }
        }

        public int currentIndexCount
        {
            get { return indices.Count; }
        }

        public void AddVert(UIVertex v)
        {
            verts.Add(v);
        }

        public void AddVert(Vector3 position, Color32 color, Vector4 uv0)
        {
            verts.Add(new UIVertex { position = position, color = color, uv0 = uv0 });
        }

        public void AddTriangle(int idx0, int idx1, int idx2)
        {
            indices.Add(idx0);
            indices.Add(idx1);
            indices.Add(idx2);
        }

        public void PopulateUIVertex(ref UIVertex vertex, int i)
        {
            vertex = verts[i];
        }

        public void SetUIVertex(UIVertex vertex, int i)
        {
            verts[i] = vertex;
        }

        // One vertex per index: a quad of 4 vertices and 6 indices gives 6 stream vertices.
        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (int i in indices)
            {
                stream.Add(verts[i]);
            }
        }
    }

    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }
}
