using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One row (poker hand) of the pay table
/// </summary>
public class Hand : MonoBehaviour
{
	/// <summary>
	/// These are public fields that Unity serializes. This class holds no logic of its own.
	/// </summary>
	public int id;
	public Image colorImage;
	public Text factor;
}
