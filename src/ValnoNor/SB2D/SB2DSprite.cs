using System;
using UnityEngine;
using ValnoNor.Colouring;

namespace ValnoNor.SB2D
{
	/// <summary>
	/// Sprite whose image is loaded at run time, from a url or a file on disk, by the LoadedTexture
	/// beside it (which also scales it for the 2D Toolkit platform). It keeps where the image came
	/// from, so a downloaded image can be saved under the same file name.
	/// </summary>
	public class SB2DSprite : MonoBehaviour
	{
		private string _assetFileName = string.Empty;

		/// <summary>
		/// Called with this sprite once an image has loaded; not called when a load fails.
		/// </summary>
		public Action<SB2DSprite> OnLoaded;

		public string AssetFileName
		{
			get {
				return _assetFileName;
			}
		}

		public new Renderer renderer
		{
			get {
				return GetComponent<SpriteRenderer>();
			}
		}

		public void LoadReadableImage(string url)
		{
			Load(url, false);
		}

		public void LoadReadableImageFromDisk(string path)
		{
			Load(path, true);
		}

		/// <summary>
		/// The last part of the url or path, e.g. "pack_1.png".
		/// </summary>
		public string GetFileName()
		{
			return _assetFileName.Substring(_assetFileName.LastIndexOf("/") + 1);
		}

		protected void Load(string url, bool fromDisk)
		{
			_assetFileName = url;
			GetComponent<LoadedTexture>().LoadImage(url, OnTextureLoaded, fromDisk);
		}

		private void OnTextureLoaded(bool success)
		{
			if(!success)
			{
				Debug.LogWarning("[SB2DSprite] Can't load " + _assetFileName);
				return;
			}
			if(OnLoaded != null)
			{
				OnLoaded(this);
			}
		}
	}
}
