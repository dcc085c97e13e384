/*
 * Owns a fixed set of chat bubbles, clears them all on start and sends each incoming message to
 * one bubble chosen by position.
 */
using UnityEngine;
using libjingleCSharp.Source.XMPP;
using TeenPatti;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using Poker.Structs;
using Teenaptti.Structs;

public class ChatUiHandler: MonoBehaviour {
	
	public GameObject[] chatBubbles;
	
	// Use this for initialization
	void Start ()
	{
		resetAllChatBubbles();

	}

	public void resetAllChatBubbles()
	{
		for(int i=0;i<chatBubbles.Length;i++)
		{
			chatBubbles[i].GetComponent<ChatUIBubble>().resetChatDialogue();
		}
	}

	public void setChatText(string message,int index,bool isPublic,string PlayerId)
	{
		// index is 1-based: index 1 fills chatBubbles[0], and 0 or a value above the array length
		// throws.
		chatBubbles[index-1].GetComponent<ChatUIBubble>().setText(message,isPublic,PlayerId);


	}
	
}
