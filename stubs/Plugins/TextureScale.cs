// Stands in for the TextureScale helper script (resizing a texture's pixels in place), as a plain
// bilinear resize over the engine stand-in's Texture2D.
using UnityEngine;

public static class TextureScale
{
	/// <summary>Resizes tex to newWidth x newHeight, each new pixel blended from the four source pixels around its centre.</summary>
	public static void Bilinear(Texture2D tex, int newWidth, int newHeight)
	{
		int w = tex.width, h = tex.height;
		Color[] src = tex.GetPixels();
		Color[] dst = new Color[newWidth * newHeight];
		for (int y = 0; y < newHeight; y++)
		{
			float sy = Mathf.Clamp((y + 0.5f) * h / newHeight - 0.5f, 0f, h - 1);
			int y0 = (int)sy, y1 = Mathf.Min(y0 + 1, h - 1);
			for (int x = 0; x < newWidth; x++)
			{
				float sx = Mathf.Clamp((x + 0.5f) * w / newWidth - 0.5f, 0f, w - 1);
				int x0 = (int)sx, x1 = Mathf.Min(x0 + 1, w - 1);
				Color top = Color.Lerp(src[y0 * w + x0], src[y0 * w + x1], sx - x0);
				Color bottom = Color.Lerp(src[y1 * w + x0], src[y1 * w + x1], sx - x0);
				dst[y * newWidth + x] = Color.Lerp(top, bottom, sy - y0);
			}
		}
		tex.Resize(newWidth, newHeight);
		tex.SetPixels(dst);
		tex.Apply();
	}
}
