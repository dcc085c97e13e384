using TeenPatti.Data;
using TeenPatti.Helpers;
using UnityEngine;
using System.Collections;

public class PreviewItem : MonoBehaviour {

	public ThemeCategoryItem catItem;
	public GameObject goPreviewTex;
	public GameObject goBgPreiew;
	public UILabel lblName, lblPrice;
	public UIScrollView scrollView;
	public UITexture previewImg;
	public UITable itemHolder;
	public GameObject goWaitingAnim;

	Vector3 scale;
	Vector3 maxScale;
	Vector3 minScale;
	Vector3 center;
	float max_x;
	float min_x;
	int _ipad_ratio;

	public int Index { get; set; }

	void Start () {
		max_x = 1.5f;
		min_x = 0f;
		_ipad_ratio = 133;

		scale = transform.localScale;
		minScale = scale * 1.0f;
		maxScale = scale * 1.5f;
		// For Tablets
		float ratio = (float)Screen.width / (float)Screen.height;
		// A 1024×768 screen gives 1.333, which rounds to 133 and matches _ipad_ratio, so 4:3
		// screens get the smaller range.
		float ratio_0 = Mathf.Round(ratio * 100);

		if(ratio_0 == _ipad_ratio)
		{
			max_x = 1.2f;
			min_x = 0f;
			minScale = scale * 0.7f;
			maxScale = scale * 1.2f;
		}

		// We need the center of the scrollview since scrollview.center is always 0,0,0
		Vector3[] corners = scrollView.panel.worldCorners;
		center = (corners[2] + corners[0]) * 0.5f;
	}

	void Update ()
	{
		Vector3 offset = transform.position - center;
		float dist = Mathf.Clamp(Mathf.Abs(offset.x), min_x, max_x);
		// The base scale from Start is multiplied each frame, so scaling never compounds. For
		// example, dist 0 gives 1.5× and dist 0.5 gives 1.0×. Farther items shrink until the
		// minScale floor.
		transform.localScale = (max_x - dist) * scale;
		if(transform.localScale.x < minScale.x) {
			transform.localScale = minScale;
		}
	}

	public void OnClick()
	{
		RepositonToCenter();
	}

	public void OnClickFinised()
	{
		catItem.OnBGClick(Index);
	}

	public void RepositonToCenter()
	{
		StartCoroutine (RepositonToCenter_());
	}

	IEnumerator RepositonToCenter_()
	{
		yield return new WaitForSeconds(0.2f);

		// this is for newer version of NGUI
		UICenterOnChild center = NGUITools.FindInParents<UICenterOnChild>(this.gameObject);
		
		// this is for older version of NGUI
		UIPanel panel = NGUITools.FindInParents<UIPanel>(this.gameObject);
		
		if (center != null)
		{    // this will make scrollview center the element but will disable scrollview manual scroll , when
			// yur finger down you cant dead-drag it around
			if (center.enabled) 
			{
				center.CenterOn(transform);
			}
		} 
		else if (panel != null && panel.clipping != UIDrawCall.Clipping.None)
		{ // this will make scrollview center the element and still scrollview will be manualy scrollable
			UIScrollView sv = panel.GetComponent<UIScrollView>();
			// Shifting the panel by the negated local position brings this item to the panel's
			// origin.
			Vector3 offset = -panel.cachedTransform.InverseTransformPoint(this.transform.position);			
			// Locked axes keep the panel's current position, so the spring moves only along
			// scrollable axes.
			if (!sv.canMoveHorizontally) // equal to legacy "restrictWithinPanel"
			{  
				offset.x = panel.cachedTransform.localPosition.x;
			}
			if (!sv.canMoveVertically) // equal to legacy "restrictWithinPanel"
			{
				offset.y = panel.cachedTransform.localPosition.y;
			}
			SpringPanel.Begin(panel.cachedGameObject, offset, 6);
		}
	}


	public void SetPreviewImg(string name, string imageUrl)
	{
		name = name.Replace (' ', '_');

		string thHash = AppSettings.Instance.GetDownloadedThemePreviewHash(name);
		bool img = FileHelper.Exists(AppData.THEME_PREVIEW_IMAGE + name + ".jpg");
		// The stored value is compared with the URL itself, so a changed URL or a missing file
		// triggers a new download.
		if (thHash == null || !thHash.Equals(imageUrl) || !img)
		{
			//Hashes are different OR file does not exist. Download the file again...
			StartCoroutine(downloadDealerPreview(name, imageUrl));
		}
		else
		{
			StartCoroutine(SetPreviewImg_(name));
		}
	}

	IEnumerator SetPreviewImg_(string name)
	{
		name = name.Replace (' ', '_');

		yield return new WaitForSeconds(0f);

		WWW imageDownload = new WWW("file://" + AppData.THEME_PREVIEW_IMAGE + name + ".jpg");

		
		yield return imageDownload;

		if(imageDownload.error == null)
		{
			// LoadImage resizes the texture, so 4×4 is only a starting size.
			Texture2D preview = new Texture2D(4, 4, TextureFormat.ARGB32, false); 
			preview.LoadImage(imageDownload.bytes); 

			previewImg.material = new Material(Shader.Find("Chat/Circular (SoftClip)"));
			previewImg.material.mainTexture = preview;

			goWaitingAnim.SetActive(false);
		}
		
		imageDownload.Dispose();
		imageDownload = null;
	}
	
	public void setBgEnable(bool enable)
	{
		goBgPreiew.SetActive(enable);
	}
	
	IEnumerator downloadDealerPreview(string name, string link)
	{
		name = name.Replace (' ', '_');

		WWW www = new WWW(link);
		
		yield return www;
		
		if (www.error != null)
		{
			
		}
		else
		{
			byte[] bytes = www.bytes;
			
			FileHelper.WriteAllBytes(AppData.THEME_PREVIEW_IMAGE + name + ".jpg", bytes);
			AppSettings.Instance.SetDownloadedThemePreviewHash(name, link);
		}
		
		www.Dispose();
		www = null;
		Resources.UnloadUnusedAssets();

		// This runs even when the download failed, so a file cached earlier still loads.
		StartCoroutine(SetPreviewImg_(name));
	}
}
