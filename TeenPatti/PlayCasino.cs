/*
 * Each time the panel is enabled it hides the loading dialog and fills a grid with one row per
 * mini casino group the user belongs to, named item_0, item_1 and so on. Disabling it destroys
 * those rows, so every showing rebuilds from MainApp's current group list.
 */
using UnityEngine;
using TeenPatti;
using TeenPatti.NetworkInterface;
using TeenPatti.UiScripts;
using Poker.Structs;
using Teenaptti.Structs;
using TeenPatti.Utils;


public class PlayCasino : MonoBehaviour {

	public GameObject itemGrid;
	public GameObject item;

	void Start ()
	{

	}

	void Update ()
	{

	}

	void OnEnable() 
	{
		Util.HideSceneLoadingDialog();
		generatePlayCasinoPrefab();
	}

	public void generatePlayCasinoPrefab()
	{
		itemGrid.GetComponent<UIGrid>().enabled = true;
		
		int i = 0;
		foreach (MiniCasinoUserGroupInfoStruct casino in MainApp.m_mainApp.userGroupInfo.m_miniCasinoUserGroupInfoVector)
		{		 
			GameObject child = NGUITools.AddChild(itemGrid, item);
			child.SetActive(true);
			child.name = "item_" + i;		
			child.GetComponent<PlayCasinoItemScript>().setValues(casino.m_groupName, casino.m_balance, casino.m_activeTablesClassic , casino.m_groupId);	
			i++;
		}
	}
	
	void OnDisable ()
	{
		int children = itemGrid.transform.childCount;
		for (int i = 0; i < children; ++i)
		{
			// Destroy is deferred to the end of the frame, so childCount and the child indices
			// stay valid for the whole loop.
			Destroy(itemGrid.transform.GetChild(i).gameObject);
		}
	}
}
