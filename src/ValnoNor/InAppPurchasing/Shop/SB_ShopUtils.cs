using System.IO;
using UnityEngine;
using ValnoNor.SB2D;

namespace ValnoNor.InAppPurchasing.Shop
{
	/// <summary>
	/// Where pack files live on the device: the local asset folder, into which the default pack
	/// unzips and where images downloaded from the shop are kept.
	/// </summary>
	public static class SB_ShopUtils
	{
		public static string GetLocalAssetDirectoryPath()
		{
			return Application.persistentDataPath + "/assets";
		}

		/// <summary>
		/// Shop downloads share the local asset folder, so a pack's thumbnail (packID/packID.png) and
		/// pages are found at the same place whether the pack came installed or from the shop.
		/// </summary>
		public static string GetLocalShopDirectoryPath()
		{
			return GetLocalAssetDirectoryPath();
		}

		/// <summary>
		/// Writes the sprite's image as PNG, under its file name, into folder (relative to the local
		/// shop folder, e.g. "/packID"), creating the folder when missing.
		/// </summary>
		public static void SaveSpriteToDisk(SB2DSprite spr, string folder)
		{
			string dir = GetLocalShopDirectoryPath() + "/" + folder.Trim('/');
			Directory.CreateDirectory(dir);
			string path = dir + "/" + spr.GetFileName();
			File.WriteAllBytes(path, spr.GetComponent<SpriteRenderer>().sprite.texture.EncodeToPNG());
		}
	}
}
