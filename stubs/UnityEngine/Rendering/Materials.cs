// Stand-in for Unity's Shader, Material and RenderSettings (UnityEngine); no renderer, so a material only
// keeps its name and its colours by property name.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_Colors = new Dictionary<string, Color>();

        public Material(Shader shader) { name = shader != null ? shader.name : "Material"; }
        public Material(Material source)
        {
            name = source.name;
            m_Colors = new Dictionary<string, Color>(source.m_Colors);
        }

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }

        // A colour never set reads white, as a fresh material's tint does.
        public Color GetColor(string name) { return m_Colors.TryGetValue(name, out Color c) ? c : Color.white; }
        public void SetColor(string name, Color value) { m_Colors[name] = value; }
    }

    public static class RenderSettings
    {
        public static Material skybox { get; set; }
    }
}
