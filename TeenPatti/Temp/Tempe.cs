using UnityEngine;

namespace TeenPatti.Temp
{
public class Tempe : MonoBehaviour {
	// Use this for initialization
	void Start () {
	    // GameObject.Find returns null when no ListItem1 exists, and this line then throws.
	    UISprite item01Header = GameObject.Find("ListItem1").GetComponent<UISprite>() ;
	    item01Header.SetAnchor(this.gameObject, 10, 10, 10, 10); 	
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
}
