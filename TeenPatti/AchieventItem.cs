using System.Collections;
using UnityEngine;

/// <summary>
/// One achievement in the user profile: its name and its badge, downloaded from the server's URL.
/// </summary>
public class AchieventItem : MonoBehaviour {

	public UILabel achievementName;
	public UITexture achievementImage;

	public void setName(string name) {
		achievementName.text = name;
	}

	public void setImage(string url) {
		if (!string.IsNullOrEmpty(url)) {
			StartCoroutine(downloadImage(url));
		}
	}

	/// <summary>
	/// Runs only for a non-empty URL. If the download fails, the current texture stays. The 4x4
	/// size is a placeholder, since LoadImage resizes the texture to the image.
	/// </summary>
	IEnumerator downloadImage(string url) {
		WWW www = new WWW(url);
		yield return www;
		if (www.error == null) {
			Texture2D texture = new Texture2D(4, 4, TextureFormat.ARGB32, false);
			texture.LoadImage(www.bytes);
			achievementImage.mainTexture = texture;
		}
		www.Dispose();
		www = null;
	}
}
