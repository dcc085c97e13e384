// Stand-in of NGUI's UICamera: the object that has the input focus (a selected input shows the
// on-screen keyboard); no events are raised.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
}
