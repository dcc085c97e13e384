using UnityEngine;

public class RoundCount : MonoBehaviour
{

	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}

	/// <summary>
	/// counter is shown as given. This object needs a TextMesh.
	/// </summary>
	public void setCurrentRound(string counter)
	{
		transform.GetComponent<TextMesh> ().text = counter;
	}
}
