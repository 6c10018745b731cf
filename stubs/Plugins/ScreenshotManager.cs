// Stands in for the Screenshot Manager plug-in (saving into the device's photo gallery): the gallery
// is the folder persistentDataPath/gallery.
using System;
using System.Collections;
using System.IO;
using UnityEngine;

public static class ScreenshotManager
{
	/// <summary>Raised with the saved file's path once a save has finished.</summary>
	public static event Action<string> ImageFinishedSaving;

	/// <summary>Writes the PNG bytes as fileName(.png) into the gallery, then raises ImageFinishedSaving on the next frame.</summary>
	public static IEnumerator SaveExisting(byte[] bytes, string fileName)
	{
		string folder = Path.Combine(Application.persistentDataPath, "gallery");
		Directory.CreateDirectory(folder);
		string path = Path.Combine(folder, fileName.EndsWith(".png") ? fileName : fileName + ".png");
		File.WriteAllBytes(path, bytes);
		Debug.Log("ScreenshotManager: saved " + path);
		yield return null;
		if (ImageFinishedSaving != null)
			ImageFinishedSaving(path);
	}
}
