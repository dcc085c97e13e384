// Stand-in of uGUI (UnityEngine.UI: Graphic, Text, Image, RawImage, InputField, Slider, Toggle,
// ScrollRect) and UnityEngine.RectTransform and Sprite: the widgets keep their values; nothing is drawn.
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchoredPosition;
    }

    public class Sprite : Object
    {
    }
}

namespace UnityEngine.UI
{
    public class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
        public Material material;
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class RawImage : Graphic
    {
        public Texture texture;
        public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
    }

    public class InputField : MonoBehaviour
    {
        public string text = "";
    }

    public class Slider : MonoBehaviour
    {
        public float value;
    }

    public class Toggle : MonoBehaviour
    {
        public bool isOn;
    }

    public class ScrollRect : MonoBehaviour
    {
        public float verticalNormalizedPosition;
    }
}
