// Stand-in of UnityEngine.Material and Shader: they keep the values set on them; nothing is drawn.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name)
        {
            // This stub returns a new Shader for any name, unlike Unity, where Shader.Find returns
            // null when no shader has that name.
            return new Shader { name = name };
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> m_colors = new Dictionary<string, Color>();
        Dictionary<string, float> m_floats = new Dictionary<string, float>();
        Dictionary<string, Vector2> m_vectors = new Dictionary<string, Vector2>();

        public Shader shader;
        public Texture mainTexture;

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "";
        }

        public Material(Material source)
        {
            CopyPropertiesFromMaterial(source);
            name = source.name;
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public void CopyPropertiesFromMaterial(Material mat)
        {
            shader = mat.shader;
            mainTexture = mat.mainTexture;
            m_colors = new Dictionary<string, Color>(mat.m_colors);
            m_floats = new Dictionary<string, float>(mat.m_floats);
            m_vectors = new Dictionary<string, Vector2>(mat.m_vectors);
        }

        public void SetColor(string name, Color color)
        {
            m_colors[name] = color;
        }

        public Color GetColor(string name)
        {
            Color color;
            return m_colors.TryGetValue(name, out color) ? color : Color.white;
        }

        public void SetTextureOffset(string name, Vector2 offset)
        {
            m_vectors[name + "_ST_offset"] = offset;
        }

        public void SetTextureScale(string name, Vector2 scale)
        {
            m_vectors[name + "_ST_scale"] = scale;
        }

        public void SetFloat(string name, float value)
        {
            m_floats[name] = value;
        }

        public float GetFloat(string name)
        {
            float value;
            return m_floats.TryGetValue(name, out value) ? value : 0f;
        }

        internal override Object CloneAsset()
        {
            Material copy = new Material(this);
            copy.name = name + "(Clone)";
            return copy;
        }
    }
}
