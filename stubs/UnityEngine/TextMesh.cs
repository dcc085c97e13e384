// Stand-in of UnityEngine.TextMesh: 3D text that keeps its text and looks; nothing is drawn.
namespace UnityEngine
{
    public class TextMesh : Component
    {
        public string text = "";
        public Color color = Color.white;
        public int fontSize;
    }
}
