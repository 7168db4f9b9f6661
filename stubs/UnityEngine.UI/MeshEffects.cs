// Stands in for Unity's mesh effects: BaseMeshEffect, IMeshModifier, VertexHelper (a plain vertex list) and UIVertex.
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public struct UIVertex
    {
        public Vector3 position;
        public Vector3 normal;
        public Color32 color;
        public Vector2 uv0;

        public static UIVertex simpleVert => new UIVertex { normal = Vector3.back, color = new Color32(255, 255, 255, 255) };
    }
}

namespace UnityEngine.UI
{
    public interface IMeshModifier
    {
        void ModifyMesh(VertexHelper verts);
    }

    public abstract class BaseMeshEffect : UIBehaviour, IMeshModifier
    {
        public Graphic graphic
        {
            get { return GetComponent<Graphic>(); }
        }

        public abstract void ModifyMesh(VertexHelper vh);
    }

    public class VertexHelper : IDisposable
    {
        private readonly List<UIVertex> _vertices = new List<UIVertex>();
        private readonly List<int> _indices = new List<int>();

        public int currentVertCount => _vertices.Count;
        public int currentIndexCount => _indices.Count;

        public void AddVert(UIVertex v) => _vertices.Add(v);
        public void AddTriangle(int idx0, int idx1, int idx2) => _indices.AddRange(new[] { idx0, idx1, idx2 });
        public void PopulateUIVertex(ref UIVertex vertex, int i) => vertex = _vertices[i];
        public void SetUIVertex(UIVertex vertex, int i) => _vertices[i] = vertex;

        public void GetUIVertexStream(List<UIVertex> stream)
        {
            stream.Clear();
            foreach (var i in _indices)
            {
                stream.Add(_vertices[i]);
            }
        }

        public void Clear()
        {
            _vertices.Clear();
            _indices.Clear();
        }

        public void Dispose()
        {
            Clear();
        }
    }
}
