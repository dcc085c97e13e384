/*
 * References to the slider's parts, which SoundSettings recolors from the palette.
 */
using TeenPatti.Helpers;
using UnityEngine;

public class SettingsSoundSlider : MonoBehaviour {

	public GameObject goSliderBg;
	public GameObject goSliderTop;
	public GameObject goSliderHeader;
	public GameObject goVolBg;
	public GameObject goText;
}
