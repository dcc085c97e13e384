/*
 * Resizes a texture in place: it copies the pixels, computes a new grid by bilinear sampling, then
 * resizes the texture and writes the new pixels back.
 */
using UnityEngine;

//scales a texture in place
public static class TextureScaleHelper
{
	//each new pixel is the bilinear blend of the four source pixels around its place
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		Color[] source = tex.GetPixels();
		Color[] scaled = new Color[newWidth * newHeight];
		int width = tex.width;
		int height = tex.height;
		// The ratios map the first and last new pixel onto the first and last source pixel;
		// scaling 4 wide to 7 wide gives 3/6 = 0.5, so x = 3 samples the source at 1.5. A new size
		// of 1 samples only pixel 0.
		float ratioX = newWidth > 1 ? (float)(width - 1) / (newWidth - 1) : 0f;
		float ratioY = newHeight > 1 ? (float)(height - 1) / (newHeight - 1) : 0f;

		for (int y = 0; y < newHeight; y++)
		{
			float fy = y * ratioY;
			int y0 = (int)fy;
			// Clamping keeps the upper neighbour inside the image on the last row, and the same
			// holds for the last column.
			int y1 = Mathf.Min(y0 + 1, height - 1);
			for (int x = 0; x < newWidth; x++)
			{
				float fx = x * ratioX;
				int x0 = (int)fx;
				int x1 = Mathf.Min(x0 + 1, width - 1);
				Color bottom = Color.Lerp(source[y0 * width + x0], source[y0 * width + x1], fx - x0);
				Color top = Color.Lerp(source[y1 * width + x0], source[y1 * width + x1], fx - x0);
				scaled[y * newWidth + x] = Color.Lerp(bottom, top, fy - y0);
			}
		}

		// The source pixels were copied first because Resize does not keep the old contents; Apply
		// then uploads the new pixels.
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(scaled);
		tex.Apply();
	}
}
