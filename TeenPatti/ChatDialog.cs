/*
 * Drives a slide-in chat panel with a message column on the left and a column of preset quick
 * messages (PDMs) on the right. After Start builds the PDM list, one of the three initChatView
 * overloads picks the message source (friend history, table chat or a seated guest's vector) and
 * replays it through addChat, which stacks each bubble under the one before it and then
 * re-positions the whole column. sendMessageWithString shows the bubble, routes the text by
 * IsPrivateChat and IsChatWithGuest, and closes the dialog. Opening and closing share the isOpen
 * and isOpening flags and the quick-chat button's collider, so a close waits until any open or
 * toggle animation has finished.
 */
using UnityEngine;
using System.Collections;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using libjingleCSharp.Source.XMPP;
using System.Collections.Generic;

using UnityEngine.UI;

using TeenPatti.Utils;
using TeenPatti.Game;
using TeenPatti.Helpers;
using System.Xml;
using System.IO;
using TeenPatti.Data;

public class ChatDialog : MonoBehaviour {

	public GameObject chatHolder;
	public GameObject inputField;
	public GameObject LeftBG;
	public GameObject QuickChatButton;
	public GameObject RightBG;
	public GameObject PDMHolder;
	public GameObject CloseButton;
	public GameObject TransparentBG;
	public GameObject LeftHeader;
	public GameObject newPdmText;
	public GameObject addPdmButton;
	public GameObject chatBlockDialogue;
	public GameObject sendButton;
	public GameObject leftBgFinalPosObj;
	 
	/// <summary>
	/// Bubble prefabs are loaded on first use by HandleSelfChat and HandleOthersChat; the PDM
	/// prefab is loaded in loadAllPDMs and reused by createNewPDM.
	/// </summary>
	Object chatTextPrefab;
	Object chatTextOtherUserPrefab;
	Object chatPDMPrefab;

	/// <summary>
	/// Last bubble created; the next bubble anchors its top and bottom to it, so bubbles form a
	/// chain in creation order.
	/// </summary>
	GameObject previousChatText;
	/// <summary>
	/// Last PDM created by createPDMorig, the anchor target for the next one loaded at start.
	/// </summary>
	GameObject previousPDM_GO;
	/// <summary>
	/// Resting position of the quick-chat button, captured in Start and used as the end point of
	/// its slide-in.
	/// </summary>
	Vector3 pos_quickchat;
	/// <summary>
	/// Together with IsChatWithGuest, picks where sendMessageWithString delivers and stores a
	/// message.
	/// </summary>
	protected internal bool IsPrivateChat{ get; protected set;}
	protected internal bool IsChatWithGuest{ get; protected set;}
	DataBaseManager dbMmgr;
	protected internal Jid Jid{ get; protected set;}
	List<GameMessageStruct> messages_;
	public bool isPlayerSitting = false;
	public bool isOpen=false;
	/// <summary>
	/// True for one second after animateTranparentBG starts; closePressed waits on it before
	/// sliding the dialog out.
	/// </summary>
	bool isOpening;
	Vector3 rightBgInitialPos;
	TeenPattiPlayer chatWithPlayer;
	/// <summary>
	/// Top PDM in the holder; createNewPDM places each new entry above it and then makes the new
	/// entry the top.
	/// </summary>
	Transform firstPDM;
	Vector3 PDMHolderInitalPosition;
	/// <summary>
	/// Guard so several PDMs added before the next physics step start only one scroll-view reset.
	/// </summary>
	bool isScrollViewResetBeingCalled;

	/// <summary>
	/// Runs the left panel's entrance animation and builds the PDM column before the first
	/// initChatView call shows any messages.
	/// </summary>
	void Start(){
		pos_quickchat = QuickChatButton.transform.localPosition;
		dbMmgr = new DataBaseManager();
		StartCoroutine (showInitTranslation ());
		loadAllPDMs ();
		newPdmText.transform.localPosition = new Vector3(newPdmText.transform.localPosition.x, newPdmText.transform.localPosition.y+100,newPdmText.transform.localPosition.z);
		rightBgInitialPos=RightBG.transform.localPosition;
		isScrollViewResetBeingCalled = false;
	}

	/// <summary>
	/// Entries saved by the user come first (deletable), then the app's built-in list (not
	/// deletable). Example: a file holding "b-a-" splits into "b", "a" and a trailing empty piece,
	/// which is skipped, so two entries are created with b on top.
	/// </summary>
	void loadAllPDMs(){
		chatPDMPrefab = Resources.Load ("ChatPDM");
		string path = Application.persistentDataPath + "/PDM.txt";
		if(File.Exists(path)){		
			string fileContent = FileHelper.ReadAllText(path);
			string[] allMessages = fileContent.Split('-');
			foreach(string message  in allMessages){
				if(message != string.Empty){
					createPDMorig(Util.decodeUrl(message),true);
				}
			}
		}
		foreach(PDMMessage pdm in MainApp.m_mainApp.PdmList){
			createPDMorig(pdm.PdmMessage,false);
		}
	}

	/// <summary>
	/// Each entry is stretched to RightBG's width minus 25 units on both sides and hung 16 units
	/// below the previous entry. Height is max(50, 15 + label height): a 20-unit label gives 50, a
	/// 60-unit label gives 75.
	/// </summary>
	void createPDMorig(string message, bool deletable){
		GameObject pdmObj = Instantiate(chatPDMPrefab) as GameObject;
		pdmObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = message;
		Vector2 labelSize = pdmObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().printedSize;
		pdmObj.transform.parent = PDMHolder.transform;
		pdmObj.transform.localScale = new Vector3(1,1,1);
		pdmObj.transform.localPosition = Vector3.zero;
		UISprite pdmSprite = pdmObj.GetComponent<UISprite>();
		pdmSprite.depth = 2;
		pdmSprite.leftAnchor.target = RightBG.transform;
		pdmSprite.leftAnchor.Set(0f ,25f);
		pdmSprite.rightAnchor.target = RightBG.transform;
		pdmSprite.rightAnchor.Set(1f ,-25f);
		// The label size is read before parenting, so the height depends only on the text.
		float pdmHeight = Mathf.Max(50,15 + labelSize.y); 
		float pdmVerticalOffset=16;
		if(previousPDM_GO != null){
			pdmSprite.topAnchor.target = previousPDM_GO.transform;
			pdmSprite.topAnchor.Set(0f, -pdmVerticalOffset);
			pdmSprite.bottomAnchor.target = previousPDM_GO.transform;
			pdmSprite.bottomAnchor.Set(0f, -pdmVerticalOffset-pdmHeight);
		}else{
			pdmSprite.bottomAnchor.target = pdmObj.transform;
			pdmSprite.bottomAnchor.Set(1f, -pdmHeight);
		}
		pdmSprite.autoResizeBoxCollider = false;
		pdmObj.GetComponent<PDMHandler>().setDeleteButtonActive(deletable);
		// The collider covers the entry plus the 16-unit gap above it, so the column has no spot
		// between entries that misses a tap.
		pdmObj.GetComponent<BoxCollider>().size = new Vector3(RightBG.GetComponent<UISprite>().localSize.x, pdmHeight+pdmVerticalOffset,1);
		previousPDM_GO = pdmObj;
	}

	/// <summary>
	/// The panel is hidden and the tween is held for one frame so NGUI can lay out LeftBG's size.
	/// The slide then starts one full width to the left and ends at leftBgFinalPosObj.
	/// </summary>
	IEnumerator showInitTranslation(){

		GetComponent<UIPanel> ().alpha = 0;
		ColorUtils.resetDefaultSpriteColor (LeftBG,ColorData.CHAT_LEFT_BG);
		LeftBG.GetComponent<TweenPosition> ().enabled = false;
		LeftBG.SetActive (true);
		yield return new WaitForEndOfFrame ();
		GetComponent<UIPanel> ().alpha = 1;

		LeftBG.GetComponent<TweenPosition>().to = leftBgFinalPosObj.transform.localPosition;
		LeftBG.GetComponent<TweenPosition>().from = new Vector3 (LeftBG.transform.localPosition.x-LeftBG.GetComponent<UISprite>().localSize.x,LeftBG.transform.localPosition.y,LeftBG.transform.localPosition.z);
		LeftBG.GetComponent<TweenPosition> ().enabled = true;
	}

	public void onBGTweenFinished(){
		StartCoroutine (onBGTweenFinished_ ());
	}

	public void onQuickChatBtnTweenFinished(){
		QuickChatButton.GetComponent<UISprite> ().leftAnchor.Set (1, 0);
		QuickChatButton.GetComponent<UISprite> ().UpdateAnchors ();
	}

	void onLeftBGTweenFinished(){
		LeftBG.GetComponent<UISprite> ().leftAnchor.Set (1, 0);
	}

	public void onLeftHeaderTweenFinished(){
		LeftHeader.GetComponent<UISprite> ().leftAnchor.Set (1,0);
		LeftHeader.GetComponent<UISprite> ().UpdateAnchors();
	}


	/// <summary>
	/// Follow-up to the left panel's slide. It pins the panel and header anchors, slides the
	/// quick-chat button in from one collider width to its left, shows the input field and opens
	/// the PDM column. Then it sizes the header to its text and slides it in over 0.4 s with a
	/// temporary tween that is destroyed once it finishes.
	/// </summary>
	IEnumerator onBGTweenFinished_(){

		onLeftBGTweenFinished ();
		onLeftHeaderTweenFinished ();

		QuickChatButton.GetComponent<TweenPosition> ().enabled = false;
		QuickChatButton.GetComponent<UISprite> ().alpha = 0;
		QuickChatButton.SetActive (true);
		// Waiting a frame after activation lets the button's layout settle before its position and
		// tween are set.
		yield return new WaitForEndOfFrame ();
		QuickChatButton.transform.localPosition = pos_quickchat;
		QuickChatButton.GetComponent<TweenPosition>().to = pos_quickchat;
		QuickChatButton.GetComponent<TweenPosition> ().from = new Vector3 (QuickChatButton.transform.localPosition.x-QuickChatButton.GetComponent<BoxCollider>().size.x,QuickChatButton.transform.localPosition.y,QuickChatButton.transform.localPosition.z);
		QuickChatButton.GetComponent<TweenPosition> ().enabled = true;
		QuickChatButton.transform.localPosition = QuickChatButton.GetComponent<TweenPosition>().to;
		ColorUtils.resetDefaultButtonColor(QuickChatButton,ColorData.CHAT_LEFT_BG);
		QuickChatButton.GetComponent<UISprite> ().alpha = 1;
		QuickChatButton.GetComponent<UIButton>().defaultColor = new Color(QuickChatButton.GetComponent<UIButton>().defaultColor.r, QuickChatButton.GetComponent<UIButton>().defaultColor.g, QuickChatButton.GetComponent<UIButton>().defaultColor.b, 1f);

		inputField.SetActive (true);
		OnQuickJoinPressed ();

		
		LeftHeader.GetComponent<UISprite> ().leftAnchor.Set (0,0);
		// Header width is the label's printed width plus 40, e.g. a 200-unit label gives a
		// 240-unit header; the label has to be laid out first.
		LeftHeader.GetComponent<UISprite> ().rightAnchor.Set (0,(int)LeftHeader.transform.GetChild(0).GetComponent<UILabel>().printedSize.x+40);
		LeftHeader.GetComponent<UISprite> ().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		
		Vector3 oldPos = LeftHeader.transform.localPosition;
		LeftHeader.transform.localPosition =  new Vector3(LeftHeader.transform.localPosition.x -LeftHeader.GetComponent<UISprite>().localSize.x, LeftHeader.transform.localPosition.y, LeftHeader.transform.localPosition.z);
		TweenPosition tp = LeftHeader.AddComponent<TweenPosition>();
		tp.from = LeftHeader.transform.localPosition;
		tp.to = oldPos;
		tp.duration = 0.4f;
		tp.animationCurve = AnimationCurve.EaseInOut(0f, 0f, 1f, 1f);
		tp.PlayForward();
		LeftHeader.GetComponent<UISprite>().alpha = 1;
		
		yield return new WaitForSeconds(tp.duration);
		
		Destroy(tp);
	}

	/// <summary>
	/// Fades the backdrop from 0 to 0.7 and shows the close button. Stopping the reverse coroutine
	/// first keeps a close that is still running from deactivating the backdrop after this reopen.
	/// </summary>
	public IEnumerator animateTranparentBG(){
		isOpen=true;
		isOpening = true;
		StopCoroutine("animateTranparentBGReverse");
		TransparentBG.GetComponent<UISprite>().alpha = 0;
		if(!TransparentBG.activeInHierarchy)
		TransparentBG.SetActive(true);
		// One frame passes after activation before the anchor offsets and tween values are set.
		yield return new WaitForEndOfFrame();
		TransparentBG.GetComponent<UISprite>().leftAnchor.absolute = 0;
		TransparentBG.GetComponent<UISprite>().rightAnchor.absolute = 0;
		TransparentBG.GetComponent<TweenAlpha>().ResetToBeginning();
		TransparentBG.GetComponent<TweenAlpha>().to = 0.7f;
		TransparentBG.GetComponent<TweenAlpha>().from = 0;
		TransparentBG.GetComponent<TweenAlpha>().enabled = true;
		TransparentBG.GetComponent<TweenAlpha>().PlayForward ();
		ColorUtils.resetDefaultButtonColor(CloseButton,ColorData.CIRCULAR_BUTTON);
		CloseButton.SetActive(true);

		// isOpening stays true for one second, which holds back closePressed until the open has
		// settled.
		yield return new WaitForSeconds(1f);
		isOpening = false;
	}
	
	/// <summary>
	/// Fades the backdrop back to 0 and deactivates it only after the tween's full duration, so the
	/// fade is seen.
	/// </summary>
	IEnumerator animateTranparentBGReverse(){
		CloseButton.SetActive(false);
		TransparentBG.GetComponent<TweenAlpha>().ResetToBeginning();
		TransparentBG.GetComponent<TweenAlpha>().to = 0f;
		TransparentBG.GetComponent<TweenAlpha>().from = 0.7f;
		TransparentBG.GetComponent<TweenAlpha>().enabled = true;
		yield return new WaitForSeconds (TransparentBG.GetComponent<TweenAlpha>().duration);
		TransparentBG.SetActive (false);
	}

	/// <summary>
	/// Only a seated player can type: otherwise the input and send colliders are turned off, the
	/// send button is drawn disabled and the prompt tells the user to sit.
	/// </summary>
	void handleInitialState(){
		if(isPlayerSitting){
			inputField.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "Type your message here ...";
			inputField.GetComponent<BoxCollider>().enabled = true;
			sendButton.GetComponent<BoxCollider>().enabled = true;
			sendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
		}else{
			inputField.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = "Sit on the table to chat";
			inputField.GetComponent<BoxCollider>().enabled = false;
			sendButton.GetComponent<BoxCollider>().enabled = false;
			sendButton.GetComponent<UIButton>().SetState(UIButtonColor.State.Disabled, true);
		}
	}

	/// <summary>
	/// Friend chat: history comes from MainApp by bare JID, after updateChatInDataBase is called
	/// for that JID. Sends go to the database path in sendMessageWithString.
	/// </summary>
	public void initChatView(TeenPatti.Data.Friend friend){
		handleInitialState ();
		messages_ = new List<GameMessageStruct>();
		Jid = friend.FriendJid;
		IsPrivateChat =true;
		IsChatWithGuest = false;
		StartCoroutine (fixPlayerName (friend.FriendName));
		MainApp.m_mainApp.updateChatInDataBase (friend.FriendJid.BareJid.Str());
		messages_ = MainApp.m_mainApp.getAllChatMessages (Jid.BareJid.Str());
		loadAllPrivateChat ();
	}

	/// <summary>
	/// Table chat: messages come from the game's table vector, and sends go to the table's JID
	/// rather than to data.
	/// </summary>
	public void initChatView(Jid data){
		handleInitialState ();
		messages_ = new List<GameMessageStruct>();
		messages_ = TeenPattiViewController.getInstance().game_.getTableChatVector();
		Jid = data;
		IsPrivateChat =false;
		IsChatWithGuest = false;
		StartCoroutine (fixPlayerName ("EVERYONE ON TABLE"));
		loadAllTableChat ();
	}
	/// <summary>
	/// Guest chat: messages_ refers to the same list as player.privateChatVector, so the entries
	/// sendMessageWithString appends there are part of messages_ as well.
	/// </summary>
	public void initChatView(TeenPattiPlayer player){
		handleInitialState ();
		messages_ = new List<GameMessageStruct>();
		messages_ = player.privateChatVector;
		Jid = player.contact.FriendJid;
		StartCoroutine (fixPlayerName (player.contact.FriendName));
		IsPrivateChat =true;
		IsChatWithGuest = true;
		chatWithPlayer = player;
		loadAllPrivateChat ();
	}


	/// <summary>
	/// Stretches the header to full width for the longer text, waits frames so the label can
	/// measure itself, then shrinks the header to the printed width plus 40.
	/// </summary>
	IEnumerator fixPlayerName(string playerName){
		string header = "CHAT WITH " + playerName.ToUpper();
		LeftHeader.transform.GetChild(0).GetComponent<UILabel>().text=header;
		LeftHeader.GetComponent<UISprite> ().leftAnchor.Set (0,0);
		LeftHeader.GetComponent<UISprite> ().rightAnchor.Set (1,0);
		LeftHeader.GetComponent<UISprite> ().UpdateAnchors();
		yield return new WaitForEndOfFrame ();
		LeftHeader.transform.GetChild(0).GetComponent<UILabel>().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		LeftHeader.GetComponent<UISprite> ().rightAnchor.Set (0,(int)LeftHeader.transform.GetChild(0).GetComponent<UILabel>().printedSize.x+40);
		LeftHeader.GetComponent<UISprite> ().UpdateAnchors();
		yield return new WaitForEndOfFrame();
		LeftHeader.transform.GetChild(0).GetComponent<UILabel>().UpdateAnchors();
	}

	public void OnQuickJoinPressed(){
		// Started by name so the coroutine can be told apart from others on this component.
		StartCoroutine ("OnQuickChat");
	}

	public void onChatEnablePressed(){
		chatBlockDialogue.SetActive (false);
		TeenPatti.Helpers.AppSettings.Instance.isChatON = true;
	}

	/// <summary>
	/// Toggles the PDM column. On first show it activates RightBG, waits two frames for anchors,
	/// then slides it in from one width to the left and resets the PDM scroll to the top. Later
	/// calls swap the tween ends and play again, flipping the sprite's enabled state. The button's
	/// collider stays off until the animation ends, which blocks a second toggle and also makes
	/// closePressed wait.
	/// </summary>
	IEnumerator OnQuickChat()
	{
		QuickChatButton.GetComponent<BoxCollider> ().enabled = false;
		if(!RightBG.activeInHierarchy){
			RightBG.GetComponent<UISprite> ().alpha = 0;
			RightBG.SetActive (true);
			yield return new WaitForEndOfFrame();
			RightBG.GetComponent<UISprite>().UpdateAnchors();
			yield return new WaitForEndOfFrame();

			RightBG.GetComponent<TweenPosition>().to = RightBG.transform.localPosition;
			RightBG.GetComponent<TweenPosition>().from = new Vector3(RightBG.transform.localPosition.x-RightBG.GetComponent<UISprite>().localSize.x,RightBG.transform.localPosition.y, RightBG.transform.localPosition.z);
			// Starting at the from point keeps the panel from showing at its final spot for a
			// frame before the tween runs.
			RightBG.transform.localPosition = RightBG.GetComponent<TweenPosition>().from;
			ColorUtils.resetDefaultSpriteColor(RightBG,ColorData.CHAT_RIGHT_BG);
			RightBG.GetComponent<UISprite> ().alpha = 1;
			
			
			RightBG.GetComponent<TweenPosition>().PlayForward();
			PDMHolder.GetComponent<UIScrollView>().UpdateScrollbars(true);	
			PDMHolder.GetComponent<UIScrollView>().ResetPosition();
			PDMHolder.GetComponent<UIScrollView>().SetDragAmount(0, 0, false);
			yield return new WaitForSeconds(RightBG.GetComponent<TweenPosition>().duration);		
		}
		else{
			RightBG.GetComponent<TweenPosition>().ResetToBeginning();
			Vector3 temp = RightBG.GetComponent<TweenPosition>().to;
			RightBG.GetComponent<TweenPosition>().to = RightBG.GetComponent<TweenPosition>().from;
			RightBG.GetComponent<TweenPosition>().from = temp;
			RightBG.GetComponent<TweenPosition>().PlayForward();
			// When hidden, the sprite is re-enabled before the slide so it is seen moving in. When
			// showing, it is disabled only after the slide-out has finished.
			if(!RightBG.GetComponent<UISprite>().enabled){
				RightBG.GetComponent<UISprite>().enabled = true;
				yield return new WaitForSeconds(RightBG.GetComponent<TweenPosition>().duration);
			}
			else{
				yield return new WaitForSeconds(RightBG.GetComponent<TweenPosition>().duration);
				RightBG.GetComponent<UISprite>().enabled = false;
			}
		}
		QuickChatButton.GetComponent<BoxCollider> ().enabled = true;
		yield return null;
		// Recorded one frame after the animation, once the holder's position has settled.
		PDMHolderInitalPosition = PDMHolder.transform.localPosition;
	}



	/// <summary>
	/// Empty input is ignored; the field is cleared only after a send.
	/// </summary>
	public void sendMessage(){
		AudioManager.INSTANCE.playBtnTapAudio();

		UIInput input = inputField.GetComponent<UIInput>();

		if(string.IsNullOrEmpty(input.value)){
			return;
		}
		sendMessageWithString (input.value);
		input.value = string.Empty;
	}

	/// <summary>
	/// The bubble is added first so it shows at once. Private chats send to Jid. A guest also gets
	/// a record with m_read false in their vector, and a friend gets a database entry. Table chat
	/// sends to the table's JID and goes into the table vector. other is the current user's own 3D
	/// seat, if any, which shows the text too. The dialog closes after every send.
	/// </summary>
	public void sendMessageWithString(string messgage)
	{
		addChat (messgage, MainApp.m_mainApp.CurrentUser.FriendJid.ToString());
		Friend player = MainApp.m_mainApp.CurrentUser;
		GameMessageStruct gameMsgStruct = new GameMessageStruct ();
		gameMsgStruct.m_sender = player.FriendJid.ToString ();
		gameMsgStruct.m_type = GameMessageType.SENT_MSG;
		gameMsgStruct.m_playerName = player.FriendName;
		gameMsgStruct.m_message = messgage;

		TeenPatti3DPlayer other = null;
		// Outside a table view no 3D player is looked up, so other stays null and only the dialog
		// shows the message.
		if(TeenPattiViewController.getInstance()!=null)
			other= TeenPattiViewController.getInstance().gameUi.getTeenPattiTable().getTeenPatti3DPlayer(player.FriendJid.BareJid.Str());

		if(IsPrivateChat)
		{
			MainApp.m_mainApp.SendMessage (Jid,messgage);
			CurrentUser player2 = MainApp.m_mainApp.CurrentUser;
			if(IsChatWithGuest)
			{
				GameMessageStruct gameMsgStruct2 = new GameMessageStruct ();
				gameMsgStruct2.m_sender = player2.FriendJid.ToString ();
				gameMsgStruct2.m_type = GameMessageType.SENT_MSG;
				gameMsgStruct2.m_message = messgage;
				gameMsgStruct2.m_read = false;
				gameMsgStruct2.m_receiver = chatWithPlayer.contact.FriendJid.ToString();
				chatWithPlayer.privateChatVector.Add(gameMsgStruct2);
				if(other!=null)
					other.displayChatonUI (messgage, gameMsgStruct2.m_receiver);
			}
			else
			{
				MainApp.m_mainApp.addChatToDataBase (player2.FriendJid.BareJid.Str(),Jid.BareJid.Str(),gameMsgStruct.m_playerName,gameMsgStruct.m_type,messgage,true);
				if(other!=null)
					other.displayChatonUI (messgage, Jid.BareJid.Str());
			}
		}
		else
		{
			MainApp.m_mainApp.SendMessage (new Jid(TeenPattiViewController.getInstance().m_tableId),messgage);
			TeenPattiViewController.getInstance().game_.addMessageToTableChatVector(gameMsgStruct);
			if(other!=null)
				other.displayChatonUI (messgage, true);
		}
		onCloseButtonPressed ();
	}

	/// <summary>
	/// The sender counts as self only when jid equals the current user's full JID string. Any
	/// earlier re-position run is stopped so only one runs for a burst of messages, for example the
	/// replay done by an init method.
	/// </summary>
	public void addChat (string msg, string jid)
	{

		if (jid == MainApp.m_mainApp.CurrentUser.FriendJid.ToString())
		{
			HandleSelfChat (msg);
		}
		else
		{
			HandleOthersChat (msg, jid);
		}
		StopCoroutine ("RepositionAllChats");
		StartCoroutine ("RepositionAllChats");
	}

	/// <summary>
	/// Self bubbles anchor to LeftBG's right edge and span from 370 to 10 units inside it. Height
	/// is max(56, 10 + label height) under a previous bubble and max(56, 15 + label height) for the
	/// first one; e.g. a 30-unit label gives 56 and a 70-unit label gives 80.
	/// </summary>
	void HandleSelfChat(string msg)
	{
		if (chatTextPrefab == null)
		{
			chatTextPrefab = Resources.Load ("ChatText");
		}

		GameObject item = Instantiate(chatTextPrefab) as GameObject;

		item.transform.parent = chatHolder.transform;
		item.transform.localScale = new Vector3(1,1,1);

		UISprite pictureSprite = item.GetComponent<UISprite>();
		ColorUtils.resetDefaultSpriteColor (pictureSprite, ColorData.CHAT_SELF_ITEM_BG);
		ColorUtils.resetTextColor (item.transform.FindChild ("Label").gameObject, ColorData.CHAT_SELF_ITEM_TEXT);
		
		pictureSprite.rightAnchor.target = LeftBG.transform;
		pictureSprite.rightAnchor.Set (1,-10);
		pictureSprite.leftAnchor.target = LeftBG.transform;
		pictureSprite.leftAnchor.Set (1,-370);
		pictureSprite.updateAnchors = UIRect.AnchorUpdate.OnUpdate;


		item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text =  msg;

		Vector2 itemTextLabelSize = item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().printedSize;
		float boxColliderHeight = 0;
		if (previousChatText != null)
		{
			float extraOffset = 0;
			// Instantiated objects carry the prefab name plus "(Clone)", so a name with "Other"
			// marks another user's bubble. The 5-unit shift applies after a self bubble, so two
			// own bubbles in a row sit 5 units closer.
			if(!previousChatText.name.Contains("Other")){
				extraOffset = 5f;
			}

			boxColliderHeight = 10f+itemTextLabelSize.y;
			boxColliderHeight = Mathf.Max(56, boxColliderHeight);
			pictureSprite.bottomAnchor.target = previousChatText.transform;
			pictureSprite.bottomAnchor.Set(0f, -10f + extraOffset- boxColliderHeight);
			pictureSprite.topAnchor.target = previousChatText.transform;
			pictureSprite.topAnchor.Set(0f,-10+extraOffset);
		}
		else
		{
			boxColliderHeight = 15f+itemTextLabelSize.y;
			boxColliderHeight = Mathf.Max(56, boxColliderHeight);
			pictureSprite.bottomAnchor.target = item.transform;
			pictureSprite.bottomAnchor.Set(1f, -boxColliderHeight);
		}

		item.SetActive(true);
		item.GetComponent<UIDragScrollView>().scrollView = chatHolder.GetComponent<UIScrollView>();
		
		float LeftBGWidth = LeftBG.GetComponent<UISprite> ().localSize.x;
		// The collider spans the full LeftBG width and is shifted back from the bubble, which is
		// 360 units wide and right-aligned, so dragging anywhere in the row scrolls the chat.
		item.GetComponent<BoxCollider>().center = new Vector3((360-LeftBGWidth)/2,0,0);
		item.GetComponent<BoxCollider>().size = new Vector3(LeftBGWidth, boxColliderHeight+10,0);

		previousChatText = item;
	}

	/// <summary>
	/// Bubbles from others sit 85 to 445 units in from LeftBG's left edge, leaving room for the
	/// avatar. The avatar bytes from GetAvatarImage are decoded into a texture drawn with a
	/// circular clipping shader.
	/// </summary>
	void HandleOthersChat(string msg, string jid)
	{
		if (chatTextOtherUserPrefab == null)
		{
			chatTextOtherUserPrefab = Resources.Load ("ChatTextOther");
		}

		

		Texture2D avatarTexture = new Texture2D(4,4,TextureFormat.ARGB32,false);

		GameObject item = (GameObject)GameObject.Instantiate(chatTextOtherUserPrefab) as GameObject;
		item.transform.parent = chatHolder.transform;
		item.transform.localScale = new Vector3(1,1,1);



		avatarTexture.LoadImage(GetAvatarImage(jid));

		UISprite pictureSprite = item.GetComponent<UISprite>();
		ColorUtils.resetDefaultSpriteColor (pictureSprite, ColorData.CHAT_OTHER_ITEM_BG);
		ColorUtils.resetTextColor (item.transform.FindChild ("Label").gameObject, ColorData.CHAT_OTHER_ITEM_TEXT);

		pictureSprite.leftAnchor.target = LeftBG.transform;
		pictureSprite.leftAnchor.Set (0 , 85);
		pictureSprite.rightAnchor.target = LeftBG.transform;
		pictureSprite.rightAnchor.Set (0, 445);
		pictureSprite.updateAnchors = UIRect.AnchorUpdate.OnUpdate;

		item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text =  msg;
		Vector2 itemTextLabelSize = item.transform.FindChild("Label").gameObject.GetComponent<UILabel>().printedSize;
		float boxColliderHeight=0;
		if (previousChatText != null)
		{
			float extraOffset = 0;
			if(previousChatText.name.Contains("Other")){
				extraOffset = 5f;
			}
			
			
			// Bottom offset is at least 83 units down: with no extra offset a 40-unit label gives
			// min(-83, -60) = -83 and an 80-unit label gives -100.
			float pictureBottomAnchor = Mathf.Min(-83,-20+extraOffset-itemTextLabelSize.y);

			pictureSprite.bottomAnchor.target = previousChatText.transform;
			pictureSprite.bottomAnchor.Set(0f, pictureBottomAnchor);
			pictureSprite.topAnchor.target = previousChatText.transform;
			pictureSprite.topAnchor.Set(0f, -10+extraOffset);
			boxColliderHeight = pictureBottomAnchor + extraOffset;
		}
		else
		{
			float pictureTopAnchor = Mathf.Min(-73,-15-itemTextLabelSize.y);
			pictureSprite.bottomAnchor.target = item.transform;
			pictureSprite.bottomAnchor.Set(1f, pictureTopAnchor);
			boxColliderHeight = pictureTopAnchor;
		}
		item.SetActive(true);
		
		float LeftBGWidth = LeftBG.GetComponent<UISprite> ().localSize.x;
		item.GetComponent<BoxCollider>().center = new Vector3((LeftBGWidth-360)/2 - 85,0,0);
		item.GetComponent<BoxCollider>().size = new Vector3(LeftBGWidth, boxColliderHeight+10,0);
		item.GetComponent<UIDragScrollView>().scrollView = chatHolder.GetComponent<UIScrollView>();
		
		item.transform.FindChild("Picture").gameObject.GetComponent<UITexture>().material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
		item.transform.FindChild("Picture").gameObject.GetComponent<UITexture>().material.mainTexture = avatarTexture;


		previousChatText = item;

	}

	/// <summary>
	/// Waits for the end of the frame so the new bubble's anchors are laid out. Every bubble after
	/// the first anchors to the one before it, so moving the first bubble moves the whole column.
	/// The first bubble is set so that the last one sits 15 units above the panel's lower edge.
	/// Example: view height 600, last bubble 56 high and holder at y 0 give an offset of 300 - 28 -
	/// 15 = 257; with 400 units between first and last, the first goes to y 143.
	/// </summary>
	IEnumerator RepositionAllChats(){
		yield return new WaitForEndOfFrame ();
		int noOfChats = chatHolder.transform.childCount;
		GameObject lastChat = chatHolder.transform.GetChild (noOfChats - 1).gameObject;
		Vector3 positionOfLastChat = lastChat.transform.localPosition;
		GameObject firstChat = chatHolder.transform.GetChild (0).gameObject;
		Vector3 positionOfFirstChat = firstChat.transform.localPosition;
		float verticaldistance = positionOfFirstChat.y - positionOfLastChat.y;
		float offset = chatHolder.GetComponent<UIPanel> ().GetViewSize().y/2 - lastChat.GetComponent<UISprite> ().localSize.y/2-15 + chatHolder.transform.localPosition.y;
		firstChat.transform.localPosition = new Vector3(firstChat.transform.localPosition.x,verticaldistance-offset,firstChat.transform.localPosition.z);
	}

	/// <summary>
	/// Falls back to the default male image for an empty JID, a player not found at the table, or a
	/// player with no avatar bytes.
	/// </summary>
	byte[] GetAvatarImage(string jid){
		if (string.IsNullOrEmpty(jid)){
			return TeenPatti.Data.Friend.DEFAULT_IMAGE_MALE;
		}
		Jid jid_ = new Jid (jid);
		TeenPattiPlayer player = TeenPattiViewController.getInstance().getTeenPattiPlayerForId (jid_.Str());
		if(player!=null){
			byte[] image =  player.contact.AvatarImage;
			if(image!=null)
				return image;
		}
		return TeenPatti.Data.Friend.DEFAULT_IMAGE_MALE;
	}

	/// <summary>
	/// The typed text is taken from the label, then both label and input are cleared before the
	/// entry is made; createNewPDM ignores empty text.
	/// </summary>
	public void onAddPDMClicked(){
		AudioManager.INSTANCE.playBtnTapAudio();
		string textBoxValue = newPdmText.GetComponent<UILabel>().text;

		newPdmText.GetComponent<UILabel>().text = string.Empty;
		addPdmButton.GetComponent<UIInput>().value = string.Empty;
		createNewPDM(textBoxValue);
	}




	// a message as PDM.txt holds it: its hyphens kept escaped, as the file's messages are parted by hyphens
	public static string escapePDM(string text){
		return text.Replace("%", "%25").Replace("-", "%2D");
	}

	/// <summary>
	/// The new entry is put in front of the saved file content, so on the next start it loads at
	/// the top, matching where it is placed now. It is sized to the width of the current top entry
	/// and set above it: 16 units of gap plus half of both heights, e.g. 16 + (50 + 50) / 2 = 66
	/// units higher for two 50-unit entries.
	/// </summary>
	void createNewPDM(string text){

		if(text == string.Empty){
			return;
		}
		string path = Application.persistentDataPath + "/PDM.txt";
		string savedText = escapePDM(text);
		if(File.Exists(path)){
			string fileContent = FileHelper.ReadAllText(path);
			FileHelper.WriteAllText(path,savedText+"-"+fileContent);
		}else{
			FileHelper.WriteAllText(path,savedText+"-");
		}
		GameObject pdmObj = Instantiate(chatPDMPrefab) as GameObject;
		pdmObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().text = text;
		Vector2 labelSize = pdmObj.transform.FindChild("Label").gameObject.GetComponent<UILabel>().printedSize;
		float pdmHeight = Mathf.Max(50,15 + labelSize.y); 
		float pdmVerticalOffset=16;
		PDMHolderInitalPosition = PDMHolder.transform.localPosition;
		pdmObj.transform.parent = PDMHolder.transform;
		pdmObj.transform.localScale = new Vector3(1,1,1);
		pdmObj.transform.localPosition = Vector3.zero;
		UISprite pdmSprite = pdmObj.GetComponent<UISprite>();
		pdmSprite.depth = 2;

		if(firstPDM == null)
			firstPDM = PDMHolder.transform.GetChild(0);
		pdmSprite.width = firstPDM.GetComponent<UISprite>().width;
		pdmSprite.height = (int)pdmHeight;
		pdmObj.transform.localPosition = new Vector3(firstPDM.transform.localPosition.x,firstPDM.transform.localPosition.y+pdmVerticalOffset+(firstPDM.GetComponent<UISprite>().height+pdmHeight)/2,firstPDM.transform.localPosition.z);
		
		pdmSprite.autoResizeBoxCollider = false;
		pdmObj.GetComponent<BoxCollider>().size = new Vector3(RightBG.GetComponent<UISprite>().localSize.x, pdmHeight+pdmVerticalOffset,1);
		firstPDM = pdmObj.transform;
		// Moving the entry to the front of the holder's children keeps child order matching the
		// top-to-bottom layout for the scroll view.
		pdmObj.transform.SetAsFirstSibling();
		if(!isScrollViewResetBeingCalled)
			StartCoroutine(updatePdmScrollView());
	}

	/// <summary>
	/// The reset waits for the next physics step, so several entries added together are measured in
	/// one pass.
	/// </summary>
	IEnumerator updatePdmScrollView(){
		isScrollViewResetBeingCalled = true;
		yield return new WaitForFixedUpdate();
		PDMHolder.GetComponent<UIScrollView>().ResetPosition();
		isScrollViewResetBeingCalled = false;
	}

	public void onCloseButtonPressed(){
		isOpen = false;
		StartCoroutine ("closePressed");
	}

	public void OnCloseChat(){
		DialogManager dialogMngr = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
		if(dialogMngr != null){
			dialogMngr.OnCloseChat();
		}
	}
	
	/// <summary>
	/// Waits for an open to settle and for the PDM toggle to re-enable the quick-chat collider,
	/// then slides the whole dialog left by both panels' widths, clears the chat flag on the dialog
	/// manager when a table view exists, and fades the backdrop out.
	/// </summary>
	IEnumerator closePressed(){
		while(isOpening){
			yield return null;
		}
		isOpening = false;
		while(!QuickChatButton.GetComponent<BoxCollider>().enabled){
			yield return null;
		}
		AudioManager.INSTANCE.playBtnTapAudio();
		gameObject.GetComponent<TweenPosition> ().from = gameObject.transform.localPosition;
		gameObject.GetComponent<TweenPosition> ().to = new Vector3 (gameObject.transform.localPosition.x-LeftBG.GetComponent<UISprite>().localSize.x-RightBG.GetComponent<UISprite>().localSize.x,gameObject.transform.localPosition.y,gameObject.transform.localPosition.z);
		gameObject.GetComponent<TweenPosition>().ResetToBeginning();
		gameObject.GetComponent<TweenPosition>().PlayForward ();
		if(TeenPattiViewController.getInstance()!=null)
			GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>().isChatActive = false;
		StartCoroutine("animateTranparentBGReverse");
	}

	/// <summary>
	/// Destroy only takes effect at the end of the frame, so childCount and child indices stay
	/// fixed while the loop runs. Collecting garbage and unloading unused assets afterwards frees
	/// bubble textures and materials.
	/// </summary>
	public void OnDisable()
	{
		int i = chatHolder.transform.childCount;

		for (int c = 0; c < i; c++) 
		{
			Destroy(chatHolder.transform.GetChild(c).gameObject);
		}
		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Messages are replayed even when chat is off; the block dialogue is shown over them and
	/// onChatEnablePressed hides it.
	/// </summary>
	void loadAllTableChat ()
	{
		if(TeenPatti.Helpers.AppSettings.Instance.isChatON == true){
			chatBlockDialogue.SetActive(false);
		}else{
			chatBlockDialogue.SetActive(true);
		}

		chatHolder.GetComponent<UIScrollView>().ResetPosition ();
		foreach (GameMessageStruct messagestruct in messages_) 
		{
			addChat (messagestruct.m_message, messagestruct.m_sender);
		}
	}

	/// <summary>
	/// Same as the table variant, but a null message list shows no bubbles.
	/// </summary>
	void loadAllPrivateChat ()
	{
		if(TeenPatti.Helpers.AppSettings.Instance.isChatON == true){
			chatBlockDialogue.SetActive(false);
		}else{
			chatBlockDialogue.SetActive(true);
		}
		if (messages_ == null) 
		{
			return;
		}
		chatHolder.GetComponent<UIScrollView>().ResetPosition ();
		foreach(GameMessageStruct messagestruct in messages_)
		{
			addChat (messagestruct.m_message, messagestruct.m_sender);
		}
	}

	public void refreshList(){
	}

	/// <summary>
	/// Makes the settings file with an XML declaration and a Settings root when missing. Each call
	/// then appends a Screen_Corners element carrying two attributes and three corner groups, each
	/// holding empty X, Y and Z elements, and saves. Each call adds one more group.
	/// </summary>
	public void WriteXMLFile()
	{
		
		string filepath = Application.persistentDataPath + "/HV_DarkRideSettings.xml";

		XmlDocument doc = new XmlDocument();
		// With no resolver set, loading does not fetch external resources the file refers to.
		doc.XmlResolver = null;

		if(!File.Exists(filepath))  
		{

			XmlDeclaration xmldecl; 
			xmldecl = doc.CreateXmlDeclaration("1.0", null, null); 
			doc.AppendChild(xmldecl); 
			XmlElement root = doc.CreateElement("Settings"); 
			doc.AppendChild(root); 

			doc.Save(filepath);


		}

		doc.Load(filepath);

		XmlElement outer = doc.CreateElement("Screen_Corners"); 

		XmlAttribute effectFrom = doc.CreateAttribute("to"); 
		XmlAttribute effectTo = doc.CreateAttribute("from"); 
		effectFrom.Value = "90";
		effectTo.Value = "900";
		outer.Attributes.Append (effectFrom);	
		outer.Attributes.Append (effectTo);
		doc.DocumentElement.AppendChild (outer);

		XmlElement topLeft = doc.CreateElement("Top_Left"); 
		outer.AppendChild (topLeft);

		XmlElement Xval = doc.CreateElement("TopLeftX"); 
		XmlElement Yval = doc.CreateElement("TopLeftY"); 
		XmlElement Zval = doc.CreateElement("TopLeftZ"); 
		topLeft.AppendChild (Xval);
		topLeft.AppendChild (Yval);
		topLeft.AppendChild (Zval);

		XmlElement bottomLeft = doc.CreateElement("Bottom_Left"); 
		outer.AppendChild (bottomLeft);

		XmlElement XvalBL = doc.CreateElement("BottomLeftX"); 
		XmlElement YvalBL = doc.CreateElement("BottomLeftY"); 
		XmlElement ZvalBL = doc.CreateElement("BottomLeftZ"); 
		bottomLeft.AppendChild (XvalBL);
		bottomLeft.AppendChild (YvalBL);
		bottomLeft.AppendChild (ZvalBL);

		XmlElement bottomRight = doc.CreateElement("Bottom_Right"); 
		outer.AppendChild (bottomRight);

		XmlElement XvalBR = doc.CreateElement("BottomRightX"); 
		XmlElement YvalBR = doc.CreateElement("BottomRightY"); 
		XmlElement ZvalBR = doc.CreateElement("BottomRightZ"); 
		bottomRight.AppendChild (XvalBR);
		bottomRight.AppendChild (YvalBR);
		bottomRight.AppendChild (ZvalBR);


		doc.Save(filepath);



		// Walks every node of the saved file in order; the reader also has no resolver.
		XmlTextReader reader = new XmlTextReader (filepath);
		reader.XmlResolver = null;




		while (reader.Read()) {

			switch(reader.NodeType)
			{
				case XmlNodeType.Document:

				break;

				case XmlNodeType.Element:

				break;

				case XmlNodeType.Text:

				break;

				case XmlNodeType.EndElement: 

				break;

			}
		}
	}


}
