/*
 * Shows a message in a dialog label. setText finds the label lazily if it has not been cached yet,
 * and falls back to a child named "Label" when goLabel is unassigned.
 */
using UnityEngine;

namespace TeenPatti
{
	namespace UiScripts
	{
	public class MsgDialog : MonoBehaviour {

		public GameObject goLabel;
		private UILabel uiLabel;
		
		// Use this for initialization
		void Awake () {
			uiLabel = goLabel.GetComponent<UILabel>();
		}
		
		public void setText(string msg){
			// Covers setText being called before Awake has cached the label.
			if(uiLabel == null){
				if(goLabel == null)
					goLabel = gameObject.transform.Find("Label").gameObject;
				uiLabel = goLabel.GetComponent<UILabel>();
			}
			uiLabel.text = msg;
		}

	}
	}
}
