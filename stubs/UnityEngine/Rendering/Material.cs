// Stand-in for the Unity engine (UnityEngine): Material (colour, shader keywords) and Shader (named placeholders).
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    /// <summary>
    /// Shader.Find here creates and caches a named placeholder for any name, null included, where
    /// Unity returns null when no shader of that name exists.
    /// </summary>
    public class Material : Object
    {
        HashSet<string> m_Keywords = new HashSet<string>();

        Material() : this(Shader.Find("Standard")) { }

        public Material(Shader shader) { this.shader = shader; }

        public Material(Material source)
        {
            shader = source.shader;
            color = source.color;
            name = source.name;
            m_Keywords = new HashSet<string>(source.m_Keywords);
        }

        public Shader shader { get; set; }
        public Color color { get; set; } = new Color(1, 1, 1, 1);

        public bool IsKeywordEnabled(string keyword) => keyword != null && m_Keywords.Contains(keyword);
        public void EnableKeyword(string keyword) => m_Keywords.Add(keyword);
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        Shader() { }

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name ?? "", out Shader tShader)) s_Shaders[name ?? ""] = tShader = new Shader { name = name };
            return tShader;
        }
    }
}
