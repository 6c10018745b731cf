using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using ValnoNor.InAppPurchasing.Shop;
using Debug = UnityEngine.Debug;
using Random = UnityEngine.Random;

namespace ValnoNor.Colouring
{
	/// <summary>
	/// The picture being coloured: the "Fill" layer that taps colour, under the "Lines" layer of
	/// line art. Points are in picture space with (0,0) at the picture's centre; a line-art pixel
	/// at least half opaque and darker than mid grey is a line, which fills never cross or colour.
	/// </summary>
	public class ColouringArea : MonoBehaviour
	{
		private const byte LINE_MIN_ALPHA = 128;
		private const int LINE_MAX_LUMA = 128;

		public Action OnLoaded;

		private LoadedTexture _lines;
		private LoadedTexture _fill;
		private Texture2D _fillTexture;
		private Texture2D _sharingTexture;
		private Color32[] _linePixels;
		private Color32[] _fillPixels;
		private bool[] _isLine;
		private bool[] _filled;
		private int _width, _height;
		private bool _loadingFill;

		/// <summary>
		/// Loads the line art from the local assets folder, then the creation's saved fill, or a
		/// white fill of the same size when there is none, and raises OnLoaded.
		/// </summary>
		public void LoadImage(string folder, string imageFileName)
		{
			_lines = transform.Find("Lines").GetComponent<LoadedTexture>();
			_fill = transform.Find("Fill").GetComponent<LoadedTexture>();
			SpriteRenderer fillRenderer = _fill.GetComponent<SpriteRenderer>();
			_lines.GetComponent<SpriteRenderer>().sortingOrder = fillRenderer.sortingOrder + 1;

			string imageId = Path.GetFileNameWithoutExtension(imageFileName);
			_lines.LoadImage(SB_ShopUtils.GetLocalAssetDirectoryPath() + "/" + imageFileName, delegate(bool success)
			{
				if (!success)
				{
					Debug.LogError("[ColouringArea] line art not loaded: " + imageFileName);
					return;
				}
				Texture2D lineTexture = _lines.GetTexture();
				_width = lineTexture.width;
				_height = lineTexture.height;
				_linePixels = lineTexture.GetPixels32();
				_isLine = new bool[_linePixels.Length];
				_filled = new bool[_linePixels.Length];
				for (int i = 0; i < _linePixels.Length; i++)
				{
					Color32 c = _linePixels[i];
					_isLine[i] = c.a >= LINE_MIN_ALPHA && (c.r * 299 + c.g * 587 + c.b * 114) / 1000 < LINE_MAX_LUMA;
				}

				_loadingFill = true;
				string fillPath = DrawingManager.instance.GetDrawingImage(imageId, folder);
				if (fillPath.Length > 0)
				{
					_fill.LoadImage(fillPath, FillLoaded);
				}
				else
				{
					_fill.CreateEmptyTexture(_width, _height);
					FillLoaded(true);
				}
			});
		}

		/// <summary>
		/// Runs once per load: the flag stops the later callbacks LoadedTexture makes whenever it
		/// builds a sprite. A missing or mismatched saved fill is replaced by a white one.
		/// </summary>
		private void FillLoaded(bool success)
		{
			if (!_loadingFill)
			{
				return;
			}
			_loadingFill = false;

			if (!success || _fill.GetTexture().width != _width || _fill.GetTexture().height != _height)
			{
				Debug.LogWarning("[ColouringArea] saved fill unusable, starting blank");
				_fill.CreateEmptyTexture(_width, _height);
			}
			_fillTexture = _fill.GetTexture();
			_fillPixels = _fillTexture.GetPixels32();
			ClearUnusedObjects();

			if (OnLoaded != null)
			{
				OnLoaded();
			}
		}

		public float GetWidth()
		{
			return _width * _lines.scaler;
		}

		public float GetHeight()
		{
			return _height * _lines.scaler;
		}

		/// <summary>
		/// Index of the pixel under a picture point, or -1 outside the picture unless clamped to
		/// its nearest edge pixel.
		/// </summary>
		private int PixelIndex(Vector2 point, bool clamp)
		{
			int x = Mathf.FloorToInt(point.x / _lines.scaler + _width / 2f);
			int y = Mathf.FloorToInt(point.y / _lines.scaler + _height / 2f);
			if (clamp)
			{
				x = Mathf.Clamp(x, 0, _width - 1);
				y = Mathf.Clamp(y, 0, _height - 1);
			}
			else if (x < 0 || y < 0 || x >= _width || y >= _height)
			{
				return -1;
			}
			return y * _width + x;
		}

		private bool IsOpen(int i)
		{
			return !_isLine[i] && !_filled[i];
		}

		/// <summary>
		/// Whether a fill at the point would colour anything: not on a line, outside the picture or before loading.
		/// </summary>
		public bool CanColour(Vector2 point)
		{
			int i = _fillPixels == null ? -1 : PixelIndex(point, false);
			return i >= 0 && !_isLine[i];
		}

		/// <summary>
		/// Fills the whole area under the point, up to the lines and the picture's edges (a
		/// scanline fill). A point on a line, outside the picture or before loading changes nothing.
		/// </summary>
		public void Colour(Color colour, Vector2 point)
		{
			if (!CanColour(point))
			{
				return;
			}
			int start = PixelIndex(point, false);
			Color32 c = colour;
			Array.Clear(_filled, 0, _filled.Length);
			Stack<int> seeds = new Stack<int>();
			seeds.Push(start);
			while (seeds.Count > 0)
			{
				int i = seeds.Pop();
				if (_filled[i])
				{
					continue;
				}
				int y = i / _width;
				int rowStart = y * _width;
				int left = i, right = i;
				while (left > rowStart && IsOpen(left - 1)) left--;
				while (right < rowStart + _width - 1 && IsOpen(right + 1)) right++;

				bool aboveOpen = false, belowOpen = false;
				for (int j = left; j <= right; j++)
				{
					_filled[j] = true;
					_fillPixels[j] = c;
					if (y + 1 < _height)
					{
						bool open = IsOpen(j + _width);
						if (open && !aboveOpen) seeds.Push(j + _width);
						aboveOpen = open;
					}
					if (y > 0)
					{
						bool open = IsOpen(j - _width);
						if (open && !belowOpen) seeds.Push(j - _width);
						belowOpen = open;
					}
				}
			}
			ApplyFill();
		}

		/// <summary>
		/// The picture's colour at the point as seen (the nearest edge pixel outside the picture).
		/// </summary>
		public Color GetColourAt(Vector2 point)
		{
			int i = PixelIndex(point, true);
			return _isLine[i] ? Ink(_linePixels[i], _fillPixels[i]) : _fillPixels[i];
		}

		public void ResetDrawing()
		{
			Color32 white = new Color32(255, 255, 255, 255);
			for (int i = 0; i < _fillPixels.Length; i++)
			{
				_fillPixels[i] = white;
			}
			ApplyFill();
		}

		private void ApplyFill()
		{
			_fillTexture.SetPixels32(_fillPixels);
			_fillTexture.Apply();
			ClearUnusedObjects();
		}

		/// <summary>
		/// Writes the fill, the preview shown in the menus and the JPG for sharing into the
		/// creation's folder.
		/// </summary>
		public void SaveImage(string imageId, string creationId)
		{
			DrawingManager.instance.SaveDrawingImage(_fillTexture.EncodeToPNG(), imageId, creationId);
			Texture2D picture = GetSharingTexture;
			DrawingManager.instance.SavePreviewImage(picture.EncodeToPNG(), imageId, creationId);
			DrawingManager.instance.SaveSharingImage(picture.EncodeToJPG(), imageId, creationId);
		}

		/// <summary>
		/// The picture as seen: the line art inked on the fill. Made on demand and kept until the fill
		/// changes or ClearUnusedObjects is called.
		/// </summary>
		public Texture2D GetSharingTexture
		{
			get
			{
				if (_sharingTexture == null)
				{
					Color32[] pixels = new Color32[_fillPixels.Length];
					for (int i = 0; i < pixels.Length; i++)
					{
						pixels[i] = Ink(_linePixels[i], _fillPixels[i]);
					}
					_sharingTexture = new Texture2D(_width, _height, TextureFormat.ARGB32, false);
					_sharingTexture.SetPixels32(pixels);
					_sharingTexture.Apply();
				}
				return _sharingTexture;
			}
		}

		/// <summary>
		/// Frees the composed sharing picture; it is made again when next asked for.
		/// </summary>
		public void ClearUnusedObjects()
		{
			if (_sharingTexture != null)
			{
				Destroy(_sharingTexture);
				_sharingTexture = null;
			}
		}

		/// <summary>
		/// Fills the area at the picture's centre with a random colour and logs how long it took.
		/// </summary>
		public void Test()
		{
			Stopwatch watch = Stopwatch.StartNew();
			Colour(new Color(Random.Range(0f, 1f), Random.Range(0f, 1f), Random.Range(0f, 1f)), Vector2.zero);
			Debug.Log("[ColouringArea] test fill of " + _width + "x" + _height + " took " + watch.ElapsedMilliseconds + " ms");
		}

		/// <summary>
		/// The line art multiplies the fill as far as it is opaque, so its white or clear background shows the fill
		/// (line art may come with either) and its lines stay dark.
		/// </summary>
		private static Color32 Ink(Color32 lines, Color32 fill)
		{
			return new Color32(Ink(lines.r, lines.a, fill.r), Ink(lines.g, lines.a, fill.g), Ink(lines.b, lines.a, fill.b), fill.a);
		}

		private static byte Ink(int line, int alpha, int fill)
		{
			return (byte)(fill * (255 * 255 - alpha * (255 - line)) / (255 * 255));
		}
	}
}
