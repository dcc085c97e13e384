/*
 * Runs the create-casino panel. On enable it builds one tile per available group type from
 * MainApp's casinoInfo and preselects the first, and on disable it destroys the tiles. ItemClicked
 * moves the selection held in index and info_, dims every other tile with its black film and
 * reloads the lower panel. The two sliders turn the selected group's player range and maximum
 * admin rake into noOfPlayers_ and adminRake_, which are public together with groupType.
 */
using UnityEngine;
using TeenPatti;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using Poker.Structs;
using Teenaptti.Structs;
using System;
using TeenPatti.Utils;

public class StartCasino : MonoBehaviour {

	public GameObject itemGrid;
	public GameObject item;
	public UILabel casinoName;
	public UILabel noOfPlayers;
	public UILabel adminRakeAmount;
	public UILabel adminRakeMsg;
	public UILabel casinoFee;
	public UISlider playerSlider;
	public UISlider adminRakeSlider;
	public int noOfPlayers_ = 0;
	public int adminRake_ = 0;
	public string groupType;
	private int index = 0;
	MiniCasinoAvailableGroupInfoStruct info_;
	void Start ()
	{
		 	
	}
	
	void Update ()
	{
		
	}

	void OnEnable() 
	{
		createCasinoType();
    }

    public void createCasinoType()
    {
        itemGrid.GetComponent<UIGrid>().enabled = true;

        int i = 0;
        foreach (MiniCasinoAvailableGroupInfoStruct casino in MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct)
        {
            GameObject child = NGUITools.AddChild(itemGrid, item);
            child.name = "item_" + i;
            child.SetActive(true);
            child.GetComponent<StartCasinoItemScript>().setValues(casino.m_groupType, casino.m_perUserBalance, casino.m_smallBlind, casino.m_isCreditEnabled,casino.m_groupIconUrl);
            //Workaround Added Because By Default Initially We Are Not Getting a "Click On Icon" So Default Logic Implemented Tp Set Common Values.
            if (i == 0)
            {
                child.transform.FindChild("BlackFilm").gameObject.SetActive(false);
                index = 0;
                // info_ has to be set before setLowerPanelValues, which reads its group type.
                info_ = MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct[index];
                setLowerPanelValues(casino.m_minPlayersInGroup, casino.m_maxPlayersInGroup, casino.m_maxAdminRake, casino.m_isAdminRakeEnabled,casino.m_runningCostMessage,casino.m_adminRakeMessage);
                groupType = casino.m_groupType;
            }
            else
            {
                child.transform.FindChild("BlackFilm").gameObject.SetActive(true);
            }
            i++;
        }


    }
	
	void OnDisable ()
	{
		int children = itemGrid.transform.childCount;
		for (int i = 0; i < children; ++i)
		{
			Destroy(itemGrid.transform.GetChild(i).gameObject);
		}
	}

	public void ItemClicked(GameObject item)
	{
		int children = itemGrid.transform.childCount;
		for (int i = 0; i < children; ++i){
			// Tiles are matched by their item_N name. They were created in list order, so the
			// child position i is also the index into the available group list.
			if(itemGrid.transform.GetChild(i).gameObject.name == item.name)
			{
				item.GetComponent<StartCasinoItemScript>().blackFilm.SetActive(false);
				index = i;
				info_ = MainApp.m_mainApp.casinoInfo.m_miniCasinoAvailableGroupInfoStruct[index];
				setLowerPanelValues(info_.m_minPlayersInGroup, info_.m_maxPlayersInGroup, info_.m_maxAdminRake, info_.m_isAdminRakeEnabled,info_.m_runningCostMessage,info_.m_adminRakeMessage);
				groupType = info_.m_groupType;
			}
			else
			{
				itemGrid.transform.GetChild(i).gameObject.GetComponent<StartCasinoItemScript>().blackFilm.SetActive(true);	
			}
		}
	}

	public void setLowerPanelValues(string minPlayers, string maxPlayers, string maxAdminRake, bool isAdminRake, string casinoFeeText, string adminRakeMsgText)
	{
		noOfPlayers.text = minPlayers + "/" + maxPlayers;
		adminRakeAmount.text = "0%";
		
		// With admin rake off, the group's message replaces both the slider and the first child of
		// the slider's parent. With it on, both are shown and the message is hidden.
		if(!isAdminRake)
		{
			adminRakeMsg.gameObject.SetActive(true);
			adminRakeMsg.text = adminRakeMsgText;
			adminRakeSlider.gameObject.SetActive(false);
			adminRakeSlider.transform.parent.GetChild(0).gameObject.SetActive(false);
		}
		else
		{
			adminRakeMsg.gameObject.SetActive(false);
			adminRakeSlider.gameObject.SetActive(true);
			adminRakeSlider.transform.parent.GetChild(0).gameObject.SetActive(true);
		}
		
		playerSlider.value = 0;
		adminRakeSlider.value = 0;

		casinoFee.text = casinoFeeText;

		groupType = info_.m_groupType;
    }

    public void onPlayerSliderValueChange(GameObject slider)
    {
        // The slider value from 0 to 1 maps onto the group's min-to-max player range, and
        // Convert.ToInt32 rounds to nearest with halves to even. Min 2, max 6 and a value of 0.6
        // give t = 2.4, 2 extra players and "4/6". The group fields are strings, so a non-numeric
        // one throws FormatException.
        float t = slider.GetComponent<UISlider>().value * (Convert.ToInt32(info_.m_maxPlayersInGroup) - Convert.ToInt32(info_.m_minPlayersInGroup));

        noOfPlayers.text = (Convert.ToInt32(info_.m_minPlayersInGroup) + Convert.ToInt32(t)).ToString() + "/" + info_.m_maxPlayersInGroup;
        noOfPlayers_ = Convert.ToInt32(info_.m_minPlayersInGroup) + Convert.ToInt32(t);
    }

    public void onAdminRakeSliderValueChange(GameObject slider)
    {
        // Same mapping from 0 up to the group's maximum rake: a maximum of 10 and a value of 0.42
        // give 4.2, shown as "4%" and stored as 4.
        float t = slider.GetComponent<UISlider>().value * (Convert.ToInt32(info_.m_maxAdminRake));

        adminRakeAmount.text = Convert.ToInt32(t).ToString() + "%";
        adminRake_ = Convert.ToInt32(t);
    }
}
