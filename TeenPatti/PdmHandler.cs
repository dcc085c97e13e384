/*
 * Drives one saved quick-chat entry in a scrolling list. Tapping it appends its label text to the
 * chat input, but only while the player is seated. Deleting it hides the entry, removes its
 * escaped text from a '-'-separated file, destroys it, and shifts lower entries up.
 */
using UnityEngine;
using TeenPatti.Utils;
using System;
using System.IO;
using Random = UnityEngine.Random;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using TeenPatti.Game;
using TeenPatti;

public class PDMHandler : MonoBehaviour
{	
	public GameObject deleteButton;

	void OnEnable()
	{
		ColorUtils.resetDefaultButtonColor(gameObject,ColorData.CHAT_PDM_BG);
		ColorUtils.resetTextColor(transform.Find("Label").gameObject,ColorData.CHAT_PDM_TEXT);
		ColorUtils.resetDefaultButtonColor(deleteButton,ColorData.CHAT_BUTTON_COLOR);
	}

    public void onPDMPressed()
    {
		string pdm_message = transform.Find("Label").GetComponent<UILabel>().text;

		ChatDialog chatDialog = GameObject.Find("ChatDialog").GetComponent<ChatDialog>();

		if(chatDialog.isPlayerSitting)
		{
			UIInput input_name = chatDialog.inputField.GetComponent<UIInput>();
			input_name.value += pdm_message + " ";
		}
    }
	
	public void setDeleteButtonActive(bool val)
	{
		deleteButton.SetActive(val);
	}
	
	public void onDeletePressed()
	{
		// Deactivating first makes the reposition loop skip this entry, which is still a child
		// until Destroy takes effect.
		gameObject.SetActive(false);
		
		string path = Application.persistentDataPath + "/PDM.txt";
		if(File.Exists(path))
		{
			string mydata = FileHelper.ReadAllText(path);
			
			string value = ChatDialog.escapePDM(transform.Find("Label").GetComponent<UILabel>().text);
			// The first stored entry has no leading '-', so it is matched as "text-"; later
			// entries are matched as "-text-".
			if(mydata.StartsWith(value+"-"))
			{
				value+="-";
			}
			else
			{
				value="-"+value+"-";
			}
			
			mydata = mydata.Replace(value, string.Empty);
			FileHelper.WriteAllText(path,mydata);
		}
		
		GameObject.Destroy(gameObject);
		repositionAllPDMs();
	}

	void repositionAllPDMs()
	{
		Transform scrollPanelTransform = gameObject.transform.parent;
		
		int count = scrollPanelTransform.childCount;
		
		float y = gameObject.transform.localPosition.y;
		
		// Each step upward is one entry height plus 10, so a 40-high entry shifts the others by
		// 50.
		float gap = gameObject.GetComponent<UISprite>().localSize.y + 10;
		
		for(int i=0;i<count;i++)
		{
			Transform child = scrollPanelTransform.GetChild(i);
			
			if(child.gameObject.activeInHierarchy)
			{
				// Only active entries below the removed one, which have a smaller local y, move
				// up.
				if(child.localPosition.y < y)
				{
					child.localPosition = new Vector3(child.localPosition.x,child.localPosition.y + gap,child.localPosition.z);
				}
			}
		}
	}
}
