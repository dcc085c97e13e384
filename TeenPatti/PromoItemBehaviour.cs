/*
 * Shows one promoted game as a name, an icon and a link. The icon is cached as a JPG under
 * persistent data, or downloaded the first time it is needed. Pressing the item logs an analytics
 * event and opens the link.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using Analytics;

public class PromoItemBehaviour : MonoBehaviour
{

    public UITexture iconTexture;
    public UILabel gameName;
    private string gameLink;

    public void OnEnable()
    {
        ColorUtils.resetTextColor(gameName, ColorData.CIRCULAR_BUTTON);
    }

    public void OnItemPressed()
    {
        Dictionary<string, string> hashtable = FlurryParameters.getMainPanelParams();
        // Adds the label's text as GameID to the main-panel analytics parameters before the event
        // is logged.
        hashtable.Add("GameID", gameName.GetComponent<UILabel>().text);

        FlurryHelper.LogEvent("CrossAppPromoClicked", hashtable);

        Application.OpenURL(gameLink);
    }

    public void setGameName(string Name)
    {
        gameName.text = Name;
    }

    public void setGameIconTexture(string link, string name)
    {
        // The cache file is named after the game's name, so two games with the same name share one
        // icon file.
        string localFilePath = Application.persistentDataPath + "/"+name+".jpg";

        if (File.Exists(localFilePath))
        {
            byte[] image = FileHelper.ReadAllBytes(localFilePath);
            setImage(image);
        }
        else
        {
            StartCoroutine(downloadAndSavePromoImage(link, name));
        }
    }

    private IEnumerator downloadAndSavePromoImage(string link, string name)
    {
        WWW www = new WWW(link);
        yield return www;
        // On error nothing is shown or saved, so the next call tries the download again.
        if (www.error == null)
        {
            byte[] image = www.bytes;

            setImage(image);

            //Save image on file system
            FileHelper.WriteAllBytes(Application.persistentDataPath + "/" + name + ".jpg", image);
        }

        //Dispose off previous resources
        www.Dispose();
        www = null;
        Resources.UnloadUnusedAssets();
    }

    private void setImage(byte[] image)
    {
        // The 4x4 size is only a starting point; LoadImage resizes the texture to the decoded
        // image.
        Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
        texture.LoadImage(image);
        float width = texture.width;
        float height = texture.height;

        // This is the width the icon has when scaled to a height of 200. A 400x200 icon gives 400,
        // so the sprite becomes 450x300, and a square icon gives 250x300.
        float scaleFactorW = width * 200 / height;

        gameObject.GetComponent<UISprite>().SetDimensions((50 + (int)scaleFactorW), 300);
        iconTexture.mainTexture = texture;
    }

    public void setGameLink(string link)
    {
        gameLink = link;
    }
}
