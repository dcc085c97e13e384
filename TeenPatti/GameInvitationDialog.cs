/*
 * Shows pending private-table invitations as a list. While enabled, GameInvitationDialog
 * subscribes to the app delegate's invitation change event and builds one GameInvitaionItem row
 * per entry from getGamesList. On each change it tears the rows down and rebuilds them, and it
 * closes itself when no invitations remain. Each row shows the sender's name, avatar, boot value
 * and age, plus an online dot fed by its Friend's PropertyChanged events. Accepting from the lobby
 * replies at once; accepting while a table view exists first asks for confirmation, then leaves
 * the current table and stores the invited table for joining.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using UnityEngine;
using libjingleCSharp.Source.XMPP;
using TeenPatti;
using TeenPatti.UiScripts;
using TeenPatti.NetworkInterface;
using TeenPatti.Data;
using TeenPatti.Structs;
using TeenPatti.Helpers;
using TeenPatti.Utils;
using TeenPatti.Game;

public class GameInvitaionItem : MonoBehaviour
{		
	private Friend frnd;
	public  GameObject goName;
	public  GameObject goBootVal;
	public	GameObject goTime;
	public 	GameObject goSenderImg;
	public 	Jid TableJid { get; set; }
    public GameInvitationDialog Dialog { get; set; }
	
	public GameObject status;
	public GameObject goConfirmationDialog;
	public GameObject container;
	/// <summary>
	/// Swapping the friend moves the PropertyChanged handler from the old object to the new one, so
	/// a row never listens to two friends. Assigning null simply detaches.
	/// </summary>
	public Friend Frnd {
		get{
			return frnd;
		}
		set{
			if(frnd != null)
			{
				frnd.PropertyChanged -= ChangeOnlineStatus;
			}
			frnd = value;
			if(frnd != null)
			{
				frnd.PropertyChanged += ChangeOnlineStatus;
			}
			
			
		}
	}

	/// <summary>
	/// Re-attaches after a disable so a row that was hidden and shown again keeps tracking status.
	/// OnDisable removes the same handler, which keeps the pair balanced.
	/// </summary>
	void OnEnable()
	{
		if(frnd != null)
		{
			frnd.PropertyChanged += ChangeOnlineStatus;
		}
	}
	
	void OnDisable()
	{
		if(frnd != null)
		{
			frnd.PropertyChanged -= ChangeOnlineStatus;
		}
	}
	
	
	
	public void OnJoinBtnClick()
	{	
        // A live TeenPattiViewController means the player is at a table, so joining asks for
        // confirmation first. Otherwise the player is in the lobby and the accept is sent
        // directly.
        if (TeenPattiViewController.getInstance() != null)
        {
            ShowConfirmationDialog(TableJid);
        }
        else
        {
			Util.ShowSceneLoadingDialog("Joining Table..");

            var fp = FlurryParameters.getMainPanelParams();
            string source = "lobby_gameInvite";
            fp.Add("Source", source);
            Analytics.FlurryHelper.LogEvent("AcceptInvite", fp);
            
            MainApp.m_mainApp.replyInviteToPrivateTable(TableJid.BareJid.Str(),true);
        }
	}

	public void setUserOnline(bool state)
	{
		if(state)
			status.GetComponent<UISprite>().color = Color.green;
		else
			status.GetComponent<UISprite>().color = Color.red;
	}
	
	private void ChangeOnlineStatus(object sender,PropertyChangedEventArgs e)
	{
		// Only the IsOnline property is acted on; other friend property changes are ignored.
		if(e.PropertyName.Equals("IsOnline"))
		{
			Friend frnd = (Friend)sender;
			setUserOnline(frnd.IsOnline);
		}
	}


	public void OnNoBtnClick()
	{
		MainApp.m_mainApp.replyInviteToPrivateTable(TableJid.BareJid.Str(),false);
	}

	public void setName(string name)
	{
		goName.GetComponent<UILabel>().text = name;
	}

	public void setTime(long time)
	{
		// The value is passed to TimeParser as seconds and shown in its formatted form.
		goTime.GetComponent<UILabel>().text = TimeParser.GetTimeInFormat(TimeParser.GetLastTimeFromSeconds(time));
	}

	public void setBootVal(long bootVal)
	{
		goBootVal.GetComponent<UILabel>().text = "Boot Value: " + NumberFormatter.FormatNumber(bootVal);
	}

	public void setUserImage(Texture image)
	{		
		// Each call makes a new Material with the circular soft-clip shader, so the avatar is
		// drawn through that shader.
		Material mat = new Material(Shader.Find("Chat/Circular (SoftClip)"));			
		mat.mainTexture =  image;
		// Clearing the widget's own texture leaves the material as the image source.
		goSenderImg.GetComponent<UITexture>().mainTexture = null; 
		goSenderImg.GetComponent<UITexture>().material = mat;		
	}

    public void OnConfirmationYesClick()
    {
        var fp = FlurryParameters.getMainPanelParams();
        string source = "inGame_gameInvite";
        fp.Add("Source", source);
        Analytics.FlurryHelper.LogEvent("AcceptInvite", fp);

        // The order is: accept, hide the prompt, leave the current table, then record the invited
        // table so it can be joined after leaving.
        MainApp.m_mainApp.replyInviteToPrivateTable(TableJid.BareJid.Str(), true);
        goConfirmationDialog.SetActive(false);
        MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPattiGame.getInstance().getTableId());           
        MainApp.m_mainApp.getAppDelegate().setToJoinTableId(TableJid);
		AppsFlyerEventLogger.AddFriendInviteAcceptEvent();
        Util.ShowSceneLoadingDialog("Joining Table..");
    }

    public void OnConfirmationNoClick()
    {
        goConfirmationDialog.SetActive(false);
        // Brings back the row content that ShowConfirmationDialog hid.
        container.SetActive(true);
    }

    public void ShowConfirmationDialog(Jid tableJid)
    {
        // The jid is stored so the Yes handler knows which table to accept.
        TableJid = tableJid;
        goConfirmationDialog.SetActive(true);
        container.SetActive(false);
    }      
}


public class GameInvitationDialog : MonoBehaviour
{
    public GameObject grid;
    public GameObject item;
    public Jid TableJid { get; set; }
    public GameObject goConfirmationDialog;
    public GameObject bg;
    public void OnEnable()
    {
        // Subscribing here means any later change triggers a rebuild. OnDisable unsubscribes, so a
        // hidden dialog ignores changes.
        MainApp.m_mainApp.getAppDelegate().OnInvitationChanged += OnInvitationChanged;
        CreateList();
    }

    public void OnDisable()
    {
        MainApp.m_mainApp.getAppDelegate().OnInvitationChanged -= OnInvitationChanged;
    }

    private void CreateList()
    {
        UIGrid ug = grid.GetComponent<UIGrid>();
        List<GameInvitationData> gameList = MainApp.m_mainApp.getGamesList();

        // Sorts in place using GameInvitationData's own ordering, and rows appear in that order.
        gameList.Sort();
        int count = gameList.Count;
        // Each row adds 170 units, plus 50 of padding. Anything beyond 220 extends the background,
        // clamped to 0..320. For example, one row gives 0, two give 170, and three give 340,
        // clamped to 320.
        float height = count * 170 + 50;
		float offset = height - 220;
        if(offset > 320)
			offset = 320;
		else if(offset < 0)
            offset = 0;
        UISprite sprite = bg.GetComponent<UISprite>();
        // The anchor is moved, then reset and updated so the new bottom edge is applied.
        sprite.bottomAnchor.Set(0.5f, -offset);
        sprite.ResetAnchors();
        sprite.UpdateAnchors();

        foreach (GameInvitationData data in gameList)
        {
            GameObject child = NGUITools.AddChild(grid, item);
            child.SetActive(true);
            GameInvitaionItem ci = child.GetComponent<GameInvitaionItem>();
            ci.setName(data.SenderName);
            ci.TableJid = data.TableId;

            // The 4x4 size is only a starting point; LoadImage resizes the texture to the decoded
            // avatar.
            Texture2D tempTexture = new Texture2D(4, 4, TextureFormat.RGBA32, false);
            Friend frnd = MainApp.m_mainApp.FriendStore.GetFriendByJabberId(data.Sender);
            tempTexture.LoadImage(frnd.AvatarImage);
            // Assigning Frnd hooks the row to future status changes. The current state is set
            // explicitly because no change event has fired yet.
            ci.Frnd = frnd;
            ci.setUserOnline(frnd.IsOnline);
            ci.setUserImage(tempTexture);
            ci.setBootVal(data.BootValue);
            ci.setTime(data.Time);
            ci.Dialog = this;
        }
        // Enabling and repositioning the grid lays out the new rows.
        ug.enabled = true;
        ug.Reposition();
    }

	public void Close () {
        // Rows are destroyed before either branch runs. Both branches make the invitation button
        // clickable again and restore its counter badge colours.
        destroyChild();
        if (TeenPattiViewController.getInstance() != null)
        {
            DialogManager dm = GameObject.Find(Const.GO_DIALOGS).GetComponent<DialogManager>();
            dm.hideGameInvitationDialog();

            GamePlayMenu gp = TeenPattiViewController.getInstance().prefabeMenuButtons.GetComponent<GamePlayMenu>();
            gp.goInvitationBtn.GetComponent<BoxCollider>().enabled = true;
            gp.goInvitationBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            gp.goInvitationCounterBG.GetComponent<UISprite>().spriteName = "Circle50x50";
            gp.goInvitationCounterBG.GetComponent<UISprite>().color = ColorData.CIRCULAR_BUTTON;
            gp.goInvitationCountLabel.GetComponent<UILabel>().color = Color.black;
        }
        else
        {
            MainApplication m_mainApp = GameObject.FindGameObjectWithTag(Const.TAG_GAME_CONTROLLER).GetComponent<MainApplication>();
            MainActivity mainActivity = m_mainApp.mainPanel.GetComponent<MainActivity>();
            mainActivity.goGameInviteBtn.GetComponent<BoxCollider>().enabled = true;
            mainActivity.goGameInviteBtn.GetComponent<UIButton>().SetState(UIButtonColor.State.Normal, true);
            mainActivity.goGameInviteCounterBG.GetComponent<UISprite>().spriteName = "Circle50x50";
            mainActivity.goGameInviteCounterBG.GetComponent<UISprite>().color = ColorData.CIRCULAR_BUTTON;
            mainActivity.goInvitationCounterLabel.GetComponent<UILabel>().color = Color.black;

            // Only the lobby branch deactivates this object; in game, hiding goes through the
            // DialogManager.
            gameObject.SetActive(false);
        }
	}

    public void OnInvitationChanged(object obj, EventArgs e)
    {
        destroyChild();
        int count = MainApp.m_mainApp.getGamesList().Count;
        if(count == 0)
        {
            Close();
            return;
        }
        // The rebuild is deferred with Invoke, which finds the method by its name string. Renaming
        // CreateList would break this without a compile error.
        Invoke("CreateList", 0.001f);
    }

    public void destroyChild()
    {           
        UIGrid ug = grid.GetComponent<UIGrid>();
        List<Transform> list = ug.GetChildList();
        foreach (Transform tr in list)
        {
            ug.RemoveChild(tr);
            // DestroyImmediate removes the row now rather than at the end of the frame, so
            // Reposition and a later CreateList see only live rows.
            GameObject.DestroyImmediate(tr.gameObject);
        }
        ug.Reposition();
    }


    public void OnConfirmationYesClick()
    {
        goConfirmationDialog.SetActive(false);
        // Follows the same leave-then-record sequence as the row's handler, without the analytics
        // or the loading dialog.
        MainApp.m_mainApp.getAppDelegate().leaveTable(TeenPattiGame.getInstance().getTableId());
        MainApp.m_mainApp.getAppDelegate().setToJoinTableId(TableJid);
    }

    public void OnConfirmationNoClick()
    {
        goConfirmationDialog.SetActive(false);
    }

    public void ShowConfirmationDialog(Jid tableJid)
    {
        TableJid = tableJid;
        goConfirmationDialog.SetActive(true);
    }
}
