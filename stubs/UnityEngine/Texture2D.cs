// Stands in for UnityEngine.Texture and Texture2D: a real pixel buffer (rows bottom-up, as in Unity) with
// PNG/JPG decoding through StbImageSharp and encoding through StbImageWriteSharp.
using System;
using System.IO;

namespace UnityEngine
{
	public enum TextureFormat { RGB24 = 3, RGBA32 = 4, ARGB32 = 5 }
	public enum TextureWrapMode { Repeat = 0, Clamp = 1 }

	public class Texture : Object
	{
		protected int _width, _height;
		public virtual int width { get { return _width; } }
		public virtual int height { get { return _height; } }
		public TextureWrapMode wrapMode = TextureWrapMode.Repeat;
	}

	public class Texture2D : Texture
	{
		private Color32[] _pixels;
		private TextureFormat _format;

		public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true) { }

		public Texture2D(int width, int height, TextureFormat format, bool mipmap)
		{
			Allocate(width, height, format);
		}

		public TextureFormat format { get { return _format; } }

		private void Allocate(int w, int h, TextureFormat format)
		{
			if (w < 0 || h < 0) throw new ArgumentException("Texture2D: negative size " + w + "x" + h);
			_width = w; _height = h; _format = format;
			_pixels = new Color32[w * h];
		}

		private bool HasAlpha { get { return _format != TextureFormat.RGB24; } }

		private Color32 Store(Color32 c)
		{
			if (!HasAlpha) c.a = 255;
			return c;
		}

		private int Wrap(int v, int size)
		{
			if (wrapMode == TextureWrapMode.Clamp) return v < 0 ? 0 : (v >= size ? size - 1 : v);
			v %= size;
			return v < 0 ? v + size : v;
		}

		public Color GetPixel(int x, int y)
		{
			if (_width == 0 || _height == 0) return Color.clear;
			return _pixels[Wrap(y, _height) * _width + Wrap(x, _width)];
		}

		/// <summary>Outside the texture nothing is written.</summary>
		public void SetPixel(int x, int y, Color color)
		{
			if (x < 0 || y < 0 || x >= _width || y >= _height) return;
			_pixels[y * _width + x] = Store(color);
		}

		public Color[] GetPixels()
		{
			return Array.ConvertAll(_pixels, c => (Color)c);
		}

		public void SetPixels(Color[] colors)
		{
			if (colors == null || colors.Length < _pixels.Length) throw new ArgumentException("SetPixels: array size mismatch");
			for (int i = 0; i < _pixels.Length; i++) _pixels[i] = Store(colors[i]);
		}

		public Color32[] GetPixels32()
		{
			return (Color32[])_pixels.Clone();
		}

		public void SetPixels32(Color32[] colors)
		{
			if (colors == null || colors.Length < _pixels.Length) throw new ArgumentException("SetPixels32: array size mismatch");
			for (int i = 0; i < _pixels.Length; i++) _pixels[i] = Store(colors[i]);
		}

		/// <summary>Nothing is uploaded anywhere.</summary>
		public void Apply() { }

		/// <summary>Like Unity, the contents are undefined (here: cleared) after a resize.</summary>
		public bool Resize(int width, int height)
		{
			Allocate(width, height, _format);
			return true;
		}

		/// <summary>Decodes PNG/JPG bytes; the texture takes the image's size (PNG: ARGB32, JPG: RGB24).</summary>
		public bool LoadImage(byte[] data)
		{
			if (data == null || data.Length == 0) return false;
			StbImageSharp.ImageResult img;
			try
			{
				img = StbImageSharp.ImageResult.FromMemory(data, StbImageSharp.ColorComponents.RedGreenBlueAlpha);
			}
			catch (Exception)
			{
				return false;
			}
			bool png = data.Length > 3 && data[0] == 0x89 && data[1] == (byte)'P';
			Allocate(img.Width, img.Height, png ? TextureFormat.ARGB32 : TextureFormat.RGB24);
			byte[] d = img.Data;
			for (int y = 0; y < _height; y++)
			{
				int src = (_height - 1 - y) * _width * 4;
				for (int x = 0; x < _width; x++, src += 4)
					_pixels[y * _width + x] = Store(new Color32(d[src], d[src + 1], d[src + 2], d[src + 3]));
			}
			return true;
		}

		public byte[] EncodeToPNG()
		{
			int comps = HasAlpha ? 4 : 3;
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WritePng(TopDownBytes(comps), _width, _height,
					comps == 4 ? StbImageWriteSharp.ColorComponents.RedGreenBlueAlpha : StbImageWriteSharp.ColorComponents.RedGreenBlue, ms);
				return ms.ToArray();
			}
		}

		public byte[] EncodeToJPG()
		{
			using (MemoryStream ms = new MemoryStream())
			{
				new StbImageWriteSharp.ImageWriter().WriteJpg(TopDownBytes(3), _width, _height,
					StbImageWriteSharp.ColorComponents.RedGreenBlue, ms, 75);
				return ms.ToArray();
			}
		}

		private byte[] TopDownBytes(int comps)
		{
			byte[] d = new byte[_width * _height * comps];
			int o = 0;
			for (int y = _height - 1; y >= 0; y--)
				for (int x = 0; x < _width; x++)
				{
					Color32 c = _pixels[y * _width + x];
					d[o++] = c.r; d[o++] = c.g; d[o++] = c.b;
					if (comps == 4) d[o++] = c.a;
				}
			return d;
		}

		/// <summary>
		/// Copies source (pixels, y up) of the active render target, or of the screen when none is active, to
		/// (destX, destY). No renderer draws into either, so what is read is blank: transparent from a render
		/// texture, opaque black from the screen. Parts outside the target or this texture are skipped with an error.
		/// </summary>
		public void ReadPixels(Rect source, int destX, int destY)
		{
			RenderTexture target = RenderTexture.active;
			int tw = target != null ? target.width : Screen.width, th = target != null ? target.height : Screen.height;
			Color32 blank = target != null ? new Color32(0, 0, 0, 0) : new Color32(0, 0, 0, 255);
			int sx = (int)source.x, sy = (int)source.y, w = (int)source.width, h = (int)source.height;
			bool clipped = false;
			for (int j = 0; j < h; j++)
				for (int i = 0; i < w; i++)
				{
					int dx = destX + i, dy = destY + j;
					if (sx + i < 0 || sy + j < 0 || sx + i >= tw || sy + j >= th || dx < 0 || dy < 0 || dx >= _width || dy >= _height)
					{
						clipped = true;
						continue;
					}
					_pixels[dy * _width + dx] = Store(blank);
				}
			if (clipped) Debug.LogError("Trying to read pixel out of bounds");
		}
	}
}
