// Stand-in of UnityEngine.Renderer, MeshRenderer, MeshFilter and Mesh: they keep their materials and
// mesh; nothing is drawn. Reading material gives this renderer its own copy, as in Unity.
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material m_instance;

        public bool enabled = true;
        public Material sharedMaterial;

        public Material[] sharedMaterials
        {
            get { return (object)sharedMaterial == null ? new Material[0] : new Material[] { sharedMaterial }; }
            set { sharedMaterial = value.Length > 0 ? value[0] : null; }
        }

        public Material material
        {
            get
            {
                if ((object)m_instance == null || !ReferenceEquals(m_instance, sharedMaterial))
                {
                    m_instance = (object)sharedMaterial == null ? new Material(Shader.Find("Diffuse")) : new Material(sharedMaterial);
                    sharedMaterial = m_instance;
                }
                return m_instance;
            }
            set
            {
                sharedMaterial = value;
                m_instance = value;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Mesh : Object
    {
        public void RecalculateBounds()
        {
        }
    }

    public class MeshFilter : Component
    {
        public Mesh mesh = new Mesh();
    }
}
