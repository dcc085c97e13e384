/*
 * Shows a player's bet action badge. changeTextandColor uses Index twice: as the sprite-sheet
 * frame on the child named "bg", and to pick the matching ColorData tint for that child's
 * material.
 */
using UnityEngine;
using TeenPatti.Utils;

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
        // Any Index that matches no case keeps this blind color.
        Color tempColor = ColorData.BTN_BLIND_COLOR;
      
        // Index must be set before this call, because it selects both the frame and the tint.
        transform.Find("bg").GetComponent<SpriteSheetScript>().index = Index;
        switch (Index)
        {
            case Const.BET_INFO_BLIND:
                tempColor = ColorData.BTN_BLIND_COLOR; 
                break;
            case Const.BET_INFO_BLIND_RAISE: 
                tempColor = ColorData.BTN_BLIND_RAISE_COLOR; 
                break;
            case Const.BET_INFO_CHAAL:
                tempColor = ColorData.BTN_CHAAL_COLOR;
                break;
            case Const.BET_INFO_CHAAL_RAISE: 
                tempColor = ColorData.BTN_CHAAL_RAISE_COLOR; 

                break;
            case Const.BET_INFO_SHOW:
                tempColor = ColorData.BTN_SHOW_COLOR;
                break;
            case Const.BET_INFO_SHIDE_SHOW:
                tempColor = ColorData.BTN_SIDE_SHOW_COLOR;
                break;
        }

        transform.Find("bg").GetComponent<Renderer>().material.SetColor("_ObjectColor", tempColor);
    }
}
