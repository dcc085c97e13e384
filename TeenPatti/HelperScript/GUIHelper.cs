/*
 * Converts fractions of the screen into pixel sizes using the current Screen dimensions.
 */
using UnityEngine;

namespace TeenPatti.HelperScript
{
	public class GUIHelper
	{
		public static Rect MakeRect(float left, float top, float width, float height)
		{
			float screenwidth = Screen.width;
			float screenheight = Screen.height;
        
			// On a 1920 by 1080 screen, (0.5, 0.5, 0.25, 0.1) gives a rect at 960, 540 sized 480
			// by 108.
			return new Rect(left * screenwidth, top * screenheight, width * screenwidth, height * screenheight);
		}

		public static float HeightToPixel(float percent)
		{
			return percent * Screen.height;
		}

		public static float WidthToPixel(float percent)
		{
			return percent * Screen.width;
		}
	}
}
