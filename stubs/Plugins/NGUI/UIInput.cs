// Stand-in of NGUI's UIInput: a text field with the text typed in it and the text shown when it is empty.
using UnityEngine;

public class UIInput : MonoBehaviour
{
    public string defaultText = "";

    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; }
    }
}
