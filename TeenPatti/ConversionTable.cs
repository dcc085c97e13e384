/*
 * Fills SKUGrid with one ConversionSKUDetail row per entry of MainApp's diamondConversion map,
 * where keys are diamond amounts and values are chip amounts. OnEnable snapshots the keys and
 * values each time the object is enabled. createTable builds rows only into an empty grid.
 * deActivateTable destroys the rows and hides the table, so the next createTable rebuilds them.
 */
using UnityEngine;
using System.Collections.Generic;
using TeenPatti.NetworkInterface;
using TeenPatti.Helpers;
public class ConversionTable : MonoBehaviour {

	public GameObject conversionPanel;
	private Object conversionTablePanel;
	public GameObject productPrefab;
	public GameObject SKUHolder;
	public GameObject SKUGrid;
	private Vector3 default_pos;
	int index;
	Dictionary<string,string> dimd_chips;
	List<string> diamondList;
	List<string> chipsList;
	// Use this for initialization
	void Start () 
	{
		default_pos = productPrefab.transform.localPosition;
	}
	
	void OnEnable()
	{
		dimd_chips = MainApp.m_mainApp.diamondConversion;
		// A Dictionary returns Keys and Values in matching order, so index i in diamondList and in
		// chipsList refers to the same pair.
		diamondList = new List<string>(dimd_chips.Keys);
		chipsList = new List<string>(dimd_chips.Values);
	}

	// Update is called once per frame
	void Update () 
	{
	
	}
	
	public void createTable()
	{
		// The vertical offset is half the prefab sprite height, plus the panel's vertical clip
		// softness, plus 105. For example, a 200-unit sprite with softness 4 gives 100 + 4 + 105 =
		// 209.
		SKUHolder.transform.localPosition = new Vector3(0,((productPrefab.GetComponent<UISprite>().localSize.y/2)+ SKUHolder.GetComponent<UIPanel>().clipSoftness.y + 105),0);
		if(SKUGrid.transform.childCount == 0)
		{
			for(int i=0;i<dimd_chips.Count;i++)
			{
				SKUGrid.GetComponent<UIGrid>().cellHeight = productPrefab.GetComponent<BoxCollider>().size.y + 30;
				GameObject skuDetail = NGUITools.AddChild(SKUGrid,productPrefab);
				skuDetail.GetComponent<ConversionSKUDetail>().Chips.text = string.Format("{0}", chipsList[i].FormatNumber());
				skuDetail.GetComponent<ConversionSKUDetail>().Diamond.text = string.Format("{0}", diamondList[i].FormatNumberWithoutCurrency());
				skuDetail.GetComponent<ConversionSKUDetail>().DiamondValue = diamondList[i];
				skuDetail.GetComponent<ConversionSKUDetail>().ChipsValue = chipsList[i];
				skuDetail.transform.localScale = new Vector3(1,1,1);
				skuDetail.SetActive(true);
			}
		}
	}

	public void onCloseButtonClick(){
		if(conversionPanel != null && conversionPanel.activeSelf){
			conversionPanel.GetComponent<ConvertNow>().onCloseButtonClick();
		}else{
		this.gameObject.SetActive(false);
		}
	}

	public void deActivateTable(){
		if(conversionPanel.activeInHierarchy){
			conversionPanel.SetActive(false);
		}
		int count = SKUGrid.transform.childCount;
		// Destroy takes effect at the end of the frame, so childCount and GetChild(i) stay stable
		// while this loop runs.
		for(int i=0;i<count;i++)
		Destroy(SKUGrid.transform.GetChild(i).gameObject);
		this.gameObject.SetActive(false);

	}
}
