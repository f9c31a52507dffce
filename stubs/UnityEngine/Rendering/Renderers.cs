// Stand-in for Unity's Renderer, MeshRenderer, MeshFilter and Mesh (UnityEngine); nothing is drawn.
using System;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool m_Enabled = true;
        Material m_Material;
        [NonSerialized] bool m_Owned;

        public bool enabled { get { return m_Enabled; } set { m_Enabled = value; } }
        public Material sharedMaterial { get { return m_Material; } set { m_Material = value; m_Owned = false; } }

        // Like Unity: the first read gives this renderer its own copy of the shared material.
        public Material material
        {
            get
            {
                if (!m_Owned) m_Material = m_Material != null ? new Material(m_Material) { name = m_Material.name + " (Instance)" } : new Material((Shader)null);
                m_Owned = true;
                return m_Material;
            }
            set { m_Material = value; m_Owned = true; }
        }
    }

    public class MeshRenderer : Renderer { }

    public class MeshFilter : Component
    {
        Mesh m_Mesh;
        public Mesh mesh { get { return m_Mesh; } set { m_Mesh = value; } }
    }

    public class Mesh : Object
    {
        public Vector3[] vertices { get; set; }
        public int[] triangles { get; set; }
        public Vector2[] uv { get; set; }
    }
}
