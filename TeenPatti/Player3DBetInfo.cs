using UnityEngine;

public class Player3DBetInfo : MonoBehaviour
{
    public int Index { get; set; }

	// Use this for initialization
	void Start ()
	{

	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

    public void changeTextandColor()
    {
        Color tempColor = ColorData.BTN_BLIND_COLOR;
      
        transform.Find("bg").GetComponent<SpriteSheetScript>().index = Index;
        switch (Index)
        {
            case 0:
                tempColor = ColorData.BTN_BLIND_COLOR; 
                break;
            case 1: 
                tempColor = ColorData.BTN_BLIND_RAISE_COLOR; 
                break;
            case 2:
                tempColor = ColorData.BTN_CHAAL_COLOR;
                break;
            case 3: 
                tempColor = ColorData.BTN_CHAAL_RAISE_COLOR; 

                break;
            case 4:
                tempColor = ColorData.BTN_SHOW_COLOR;
                break;
            case 5:
                tempColor = ColorData.BTN_SIDE_SHOW_COLOR;
                break;
        }

        transform.Find("bg").GetComponent<Renderer>().material.SetColor("_ObjectColor", tempColor);
    }
}
