using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Screen controller.
/// </summary>
public class ScreenController : MonoBehaviour {

	/// <summary>
	/// The frame work controller prefab.
	/// </summary>
	public GameObject FrameWorkControllerPrefab;

	// Use this for initialization
	void Start () {
		// Only the first load creates the framework controller. Once an object tagged
		// GameController exists, the main panel is shown through MainApplication.mApp instead.
		if (GameObject.FindGameObjectWithTag ("GameController") == null) {
			GameObject gameObj = (GameObject)Instantiate (FrameWorkControllerPrefab);
		}else{
			SetScreenOnLoadLevel ();
		}
	}

	/// <summary>
	/// Sets the screen on load level.
	/// </summary>
	void SetScreenOnLoadLevel()
    {
		MainApplication.mApp.showMainPanel ();
	}

	/// <summary>
	/// Raises the enable event.
	/// </summary>
	void OnEnable()
    {
	}
}
