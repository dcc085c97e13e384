using UnityEngine;

/// <summary>
/// This only holds references to the gift's parts and has no behaviour of its own.
/// </summary>
public class PromoGift : MonoBehaviour
{
	
	public GameObject centerCircle;
	public GameObject stillImage;
	public GameObject back;
	public GameObject centerText;


	// Use this for initialization
	void Start ()
	{

    }
	
	// Update is called once per frame
	void Update ()
	{
	
	}
}
