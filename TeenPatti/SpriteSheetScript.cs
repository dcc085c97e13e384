/*
 * Animates one cell of a sprite-sheet texture laid out as uvX columns by uvY rows, choosing the
 * cell from index. Start gives an Image its own material, or else caches a RawImage and UITexture.
 * Update then writes the cell's UV offset and scale each frame to the first target found:
 * Renderer, Image, RawImage, then UITexture. setCardTexture and reset act only on the Renderer's
 * shared material.
 */
using UnityEngine;
using UnityEngine.UI;
[ExecuteInEditMode]
public class SpriteSheetScript : MonoBehaviour
{
	
	public int uvX = 13;
	public int uvY = 5;
	public float fps = 24;
	public int index = 1;

	private Image img;
	private RawImage rawImage;
	private UITexture sixCardTexture;
	private Object MatObj;

	void Start () {

		img = GetComponent<Image> ();
		if (img != null) {
			img.sprite = null;

			Material mat = new Material (Shader.Find ("Mobile/Particles/Alpha Blended"));
			MatObj = Resources.Load ("UIMaterial");
			img.material = Instantiate (MatObj) as Material;
			mat.CopyPropertiesFromMaterial (img.material);
			img.material = null;
			img.material = mat;

		} else {
			rawImage = GetComponent<RawImage> ();
			sixCardTexture = GetComponent<UITexture> ();
		}
	}
	
	void Update()
	{

			Vector2 size = new Vector2(1/(float)uvX, 1/(float)uvY);  
			
			// v is integer-divided before becoming a float, so with 13 columns and 5 rows, index
			// 15 gives u = 2, v = 1 and offset (2/13, 1 - 0.2 - 0.2 = 0.6), counting rows down
			// from the texture's top.
			float u = index % uvX;
			float v = index / uvX;
			
			Vector2 offset = new Vector2 (u*size.x, 1-size.y-v*size.y);      
			
			if (GetComponent<Renderer> () != null) {
				// sharedMaterial is used by every renderer with that material, so they all show
				// this cell.
				GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", offset);
				GetComponent<Renderer> ().sharedMaterial.SetTextureScale ("_MainTex", size); 

			} else if (img != null) {
				img.material.SetTextureOffset ("_MainTex", offset);
				img.material.SetTextureScale ("_MainTex", size); 

			} else if (rawImage != null) {
				Rect r = rawImage.uvRect;
				r.x = offset.x;
				r.y = offset.y;
				r.width = size.x;
				r.height = size.y;
				rawImage.uvRect = r;

			} else if (sixCardTexture != null) {
				Rect r = sixCardTexture.uvRect;
				r.x = offset.x;
				r.y = offset.y;
				r.width = size.x;
				r.height = size.y;

				sixCardTexture.uvRect = r;

			}

	}

	public void setCardTexture(int i){
		
		Vector2 size = new Vector2(1/(float)uvX, 1/(float)uvY);  
		
		float u = i % uvX;
		float v = i / uvX;
		
		Vector2 offset = new Vector2 (u*size.x, 1-size.y-v*size.y);

		// Needs a Renderer here; unlike Update, there is no Image or RawImage fallback.
		GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", offset);
		GetComponent<Renderer> ().sharedMaterial.SetTextureScale ("_MainTex", size); 


	}

	public void reset()
	{
		GetComponent<Renderer> ().sharedMaterial.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		GetComponent<Renderer> ().sharedMaterial.SetTextureScale ("_MainTex", new Vector2 (1, 1));
	}

	public void OnSelectRandomCard ()
	{
		// Random.Range on ints excludes the upper bound, so index is 13 to 52.
		index = Random.Range (13, 53);
		setCardTexture (index);

	}

	public void SelectNextCard ()
	{
		if (ScreenManager.Instance.cricketInfo != null && ScreenManager.Instance.cricketInfo.cardIndexToOpen.Length > GameManager.Instance.noOfHits) {
			index = ScreenManager.Instance.cricketInfo.cardIndexToOpen [GameManager.Instance.noOfHits];
			GameManager.Instance.pokerPanelScript.setCardOpenStr(index);
			setCardTexture (index);
		}
	}
}
