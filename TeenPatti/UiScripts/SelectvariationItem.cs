/*
 * One entry in the variation popup. OnEnable resets its background sprite and turns back on the
 * collider that onClosePressed disabled. Pressing it highlights the entry, sends its label text as
 * the chosen variation and closes the menu.
 */
using TeenPatti.NetworkInterface;
using UnityEngine;

namespace TeenPatti.UiScripts
{
    public class SelectvariationItem : MonoBehaviour
    {
        public UILabel title;
        public SelectVariation variationMenu;
        public UISprite selectionFG;

        void OnEnable()
        {
            GetComponent<UISprite>().spriteName = "variationsItemBG";
            GetComponent<BoxCollider>().enabled = true;
        }
        public void onItemPressed()
        {
            GetComponent<UISprite>().spriteName = "Btn_Green";
            selectionFG.enabled = !selectionFG.enabled;
            // The variation is identified only by the title text shown on the item.
            MainApp.m_mainApp.getAppDelegate().selectVariation(title.text);
            variationMenu.onClosePressed();
        }

        public void setTitle(string text)
        {
            title.text = text;
        }
    }
}
