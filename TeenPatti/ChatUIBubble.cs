/*
 * Shows one chat message in a bubble that fits itself to the text and hides itself five seconds
 * later. setText activates the bubble, stamps the time and starts resizeBG, which lays the label
 * out over several frames before sizing the background. Update polls that stamp, and the stored
 * public flag and player id pick the chat dialog that onChatDialoguePressed opens.
 */
using UnityEngine;
using System.Collections;
using TeenPatti.Utils;
using TeenPatti.UiScripts;
using TeenPatti.Game;

public class ChatUIBubble : MonoBehaviour {

	public GameObject textGO;

	private bool isPublicChat;

	private string PlayerId;

	private float lastMessageTimeStamp;
	private bool isMessageVisible = false;

	public void resetChatDialogue()
	{
		textGO.GetComponent<UILabel>().text = string.Empty;
		textGO.SetActive(false);
		gameObject.SetActive(false);
	}

	void Update()
	{
		if(isMessageVisible)
		{
			// A later setText restamps the time, so the bubble stays up five seconds after the
			// latest message.
			if(Time.timeSinceLevelLoad - lastMessageTimeStamp > 5.0f)
			{
				hideMessage();
			}
		}
	}

	void hideMessage()
	{
		textGO.SetActive(false);
		isMessageVisible=false;
		gameObject.SetActive(false);
	}

	public void setText(string message,bool isPublic,string id)
	{
		// Alpha stays low until resizeBG has laid out the new text and raises it, so the bubble is
		// not drawn at its previous size.
		gameObject.GetComponent<UISprite>().alpha = 0.007843138f;
		// The object is activated before StartCoroutine because Unity cannot start a coroutine on
		// an inactive GameObject.
		gameObject.SetActive(true);
		textGO.SetActive(true);
		StartCoroutine(resizeBG(message));
		isPublicChat=isPublic;
		PlayerId=id;
		isMessageVisible=true;
		lastMessageTimeStamp = Time.timeSinceLevelLoad;
	}


	IEnumerator resizeBG(string message)
	{		
		yield return new WaitForEndOfFrame();	
		gameObject.GetComponent<UISprite>().SetDimensions(200,97);
		textGO.GetComponent<UILabel>().text = message;
		yield return new WaitForEndOfFrame();
		textGO.GetComponent<UILabel>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		gameObject.GetComponent<UISprite>().alpha = 0.7058824f;

		Vector2 sizeLabel = textGO.GetComponent<UILabel>().printedSize;
		Vector2 BGsize = Vector2.zero;
		// The background is the printed label size plus 16 by 25 of padding, capped at 200 by 97:
		// a 120 by 30 label gives 136 by 55, and a 250 by 90 label gives 200 by 97.
		BGsize.x = Mathf.Min(200, sizeLabel.x + 16);
		BGsize.y = Mathf.Min(97, sizeLabel.y + 25);
		gameObject.GetComponent<UISprite>().SetDimensions(
			(int)BGsize.x,
			(int)BGsize.y);
		yield return new WaitForEndOfFrame();
		textGO.GetComponent<UILabel>().UpdateAnchors();
	}

	public void onChatDialoguePressed()
	{
		DialogManager dialogManager = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();

		if(isPublicChat)
		{
			dialogManager.onChatPublicClicked();
		}
		else
		{
			dialogManager.onChatPrivateClicked(TeenPattiGame.getInstance().getPlayerForJabberIdFromAll(TeenPattiViewController.getInstance().getTeenPattiPlayerForId(PlayerId).contact.FriendJid));	
		}
	}
}
