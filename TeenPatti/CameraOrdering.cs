using UnityEngine;

public class CameraOrdering : MonoBehaviour {

	// Use this for initialization

	void Start () {
		// Transparent objects sort by depth along the camera's view axis, not distance from the
		// camera.
		Camera.main.transparencySortMode = TransparencySortMode.Orthographic;		
	}

	// Update is called once per frame
	void Update () {

	}
}
