using UnityEngine;
using TeenPatti.UiScripts;

public class WaitingNetworkDialog : MonoBehaviour {

    public UILabel msgText;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}

    /// <summary>
    /// Replaces the whole label text; msgText must be assigned in the inspector.
    /// </summary>
    public void SetMsgText(string msg)
    {
        msgText.text = msg;
    }
}
