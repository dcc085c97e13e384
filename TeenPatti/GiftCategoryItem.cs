using UnityEngine;
using TeenPatti.Helpers;
using TeenPatti.UiScripts.GameScreens;
using UnityEngine.UI;

public class GiftCategoryItem : MonoBehaviour
{
    public VirtualGiftDialog GiftDialog { get; set; }

    public int Index { get; set; }

    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// GiftDialog must be set before a click. This passes the item's Index and its own GameObject
    /// to the dialog.
    /// </summary>
    public void onItemClick()
    {
		AudioManager.INSTANCE.playTurnAudio();
		GiftDialog.onCategoryItemClick(Index, gameObject);
    }
}
