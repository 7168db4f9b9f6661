// Stands in for Unity's mesh effects: BaseMeshEffect, VertexHelper (a plain vertex list) and UIVertex.
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Color32 color;
    }
}

namespace UnityEngine.UI
{
    // Nothing builds a text mesh here, so no effect is ever asked to modify one.
    public abstract class BaseMeshEffect : UIBehaviour
    {
        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();

        public int currentVertCount => _vertices.Count;

        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => _vertices[i] = vertex;

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            stream.AddRange(_vertices);
        }
    }
}
