using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds only the over and reward point labels.
/// </summary>
public class Over : MonoBehaviour
{
	public Text over;
	public Text rewardPoint;
	// Use this for initialization
	void Start ()
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
