/*
 * Lists the game variations and lets the user join a variation table. On enable, loadVariations
 * waits for MainApp's Variations list and adds one variationItemUI row per variation, each with
 * its own tweener created beside the holder. It then appends an unclickable "more coming soon" row
 * and repositions the table; OnDisable destroys the rows. Tapping the dummy background collapses
 * every expanded row and briefly turns off their buttons. A check box toggles showVariations,
 * which is saved as a PlayerPrefs flag when the dialog is closed or a table is joined.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Analytics;
using TeenPatti.Helpers;
using TeenPatti.NetworkInterface;
using TeenPatti.Structs;
using TeenPatti.Utils;
using UnityEngine;

namespace TeenPatti.UiScripts
{
	public class CreateVariationTableDialog : MonoBehaviour
	{
		public GameObject varitaionHolder;
		
		public GameObject variationItem;
		public GameObject tweener;
		/// <summary>
		/// Toggled by the check box. When true, deactivateVariations stores SHOW_LEARN_VARIATION as
		/// 1 in PlayerPrefs.
		/// </summary>
		private bool showVariations=false;
		public GameObject joinButton;
		public GameObject goCheckBox;
		
		void Awake ()
		{

		}
		
		void OnEnable ()
		{
			initVariations();
		}
		
		void OnDisable() {
			
			// The count is read once, and Destroy only takes effect at the end of the frame, so
			// every original row is reached by index.
			int childCount=varitaionHolder.transform.childCount;
			for(int i=0;i<childCount;i++) {
				UnityEngine.Object.Destroy(varitaionHolder.transform.GetChild(i).gameObject);
			}
		}

		public void initVariations()
		{
			StartCoroutine(loadVariations()) ;
		}
		
		public void onDummyBGClicked()
		{
			StartCoroutine(closeOpenDialogue());
		}
		
		private IEnumerator closeOpenDialogue()
		{

			var siblingsCount = varitaionHolder.transform.childCount;
			var i = 0;
			
			// Stops at childCount-1 so the last row, the dummy entry appended after the real
			// variations, is skipped.
			while (i < siblingsCount - 1)
			{
				var sibling = varitaionHolder.transform.GetChild(i).GetComponent<variationItemUI>();
				// Buttons stay disabled through the 0.5 s wait while the reverse tweens play, then
				// the second loop turns them back on.
				sibling.BG.GetComponent<UIButton>().enabled=false;
				if (sibling.expandedState && sibling != this)
				{
					sibling.tweener.GetComponent<TweenScale>().PlayReverse();
					sibling.tweener.GetComponent<TweenColor>().PlayReverse();
					sibling.expandedState = false;
					sibling.questionMark.spriteName = "Question-mark";
				}
				i++;
			}
			
			yield return new WaitForSeconds(0.5f);

			i=0;
			while (i < siblingsCount - 1)
			{
				var sibling = varitaionHolder.transform.GetChild(i).GetComponent<variationItemUI>();
				sibling.BG.GetComponent<UIButton>().enabled=true;
				i++;
			}
		}
		
		
		private IEnumerator loadVariations()
		{

			// Checks once per frame until MainApp has Variations; until then no rows are added.
			while(MainApp.m_mainApp.Variations == null){
				yield return null;
			}
			List<Variation> variations = MainApp.m_mainApp.Variations;
			
			// Rows are numbered in list order, and the dummy row takes the next number, e.g. three
			// variations get 0, 1, 2 and the dummy gets 3.
			int index = 0;
			foreach (var i in variations)
			{
				Variation item = (Variation) i;
				this.addNewVariationInList(item, index++);
			}

			Variation temp = new Variation();
			temp.m_variationName = "MORE COMING SOON...";

			addDummyVariationInList(temp, index);

			varitaionHolder.GetComponent<UITable>().Reposition();

		}
		
		private void addDummyVariationInList(Variation item, int index)
		{
			GameObject variationGameObject = NGUITools.AddChild(varitaionHolder,variationItem);
			variationItemUI variationUi = variationGameObject.GetComponent<variationItemUI>();

			variationUi.setTitle(item.m_variationName);
			variationUi.makeButtonUnclikable();
			variationUi.index = index;
			
			// The dummy row gets a fixed tint and no question mark, tweener or description.
			variationUi.BG.GetComponent<UISprite>().color = new Color(247f /255,204f / 255,50f / 255);
			variationUi.questionMark.gameObject.SetActive(false);
			
			variationGameObject.SetActive(true);
		}
		
		private void addNewVariationInList(Variation item, int index)
		{
			GameObject variationGameObject = NGUITools.AddChild(varitaionHolder, variationItem);
			GameObject variationTweener=NGUITools.AddChild(varitaionHolder.transform.parent.gameObject,this.tweener);
			
			// The tweener starts with a Y scale of 0, and closeOpenDialogue collapses a row by
			// playing its TweenScale in reverse.
			variationTweener.transform.localScale=new Vector3(1,0,1);
			
			variationItemUI variationUi = variationGameObject.GetComponent<variationItemUI>();
			variationUi.tweener=variationTweener;
			variationUi.setTitle(item.m_variationName);
			variationUi.setDescription(item.m_variationDescription);
			variationUi.index = index;
			
			variationGameObject.SetActive(true);
		}
		
		public void OnjoinVariationTableClick()
		{
			AudioManager.INSTANCE.playBtnTapAudio();
			if(MainApp.m_mainApp.IsLoggedIn()){
				FlurryHelper.LogEvent("Create_variation_table_clicked",FlurryParameters.getMainPanelParams());

				// VIP mode picks the premium join call. Either way a loading dialog is shown, and
				// the dialog closes through deactivateVariations so the check box choice is saved.
				if(Util.IsVipModeEnable()){
					MainApp.m_mainApp.JoinPremiumVariationTable();
				} else {
					MainApp.m_mainApp.JoinVariationTable();
				}

				Util.ShowSceneLoadingDialog("Joining Table..");

				deactivateVariations();
			}else{
				// When the user is not logged in the dialog only deactivates, without saving the
				// check box flag.
				gameObject.SetActive(false);
			}
		} 
		
		public void OnCloseButtonPressed()
		{
			AudioManager.INSTANCE.playBtnTapAudio();
			deactivateVariations();
		}
		
		private void deactivateVariations()
		{
			if(showVariations)
			{
				PlayerPrefs.SetInt(Const.SHOW_LEARN_VARIATION,1);
			}
			
			gameObject.SetActive(false);
		}
		
		public void OnShowVariationPressed()
		{
			showVariations=!showVariations;
			setCheckBoxState(showVariations);
		}

		private void setCheckBoxState(bool isChecked) {
			// The check box is drawn by swapping the button's normal sprite.
			goCheckBox.GetComponent<UIButton>().normalSprite=isChecked ? "Checked": "Unchecked";
		}
	}
}
