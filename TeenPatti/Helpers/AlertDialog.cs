/*
 * Shows a message by setting the UILabel text and activating this GameObject; closing deactivates
 * it.
 */
using UnityEngine;

namespace TeenPatti.Helpers
{
	public class AlertDialog : MonoBehaviour
	{
		public UILabel Label;

		public void showDialogue (string msg)
		{
			Label.text = msg;
			this.gameObject.SetActive (true);
		}

		public void closeDialogue ()
		{
			this.gameObject.SetActive (false);
		}
	}
}
