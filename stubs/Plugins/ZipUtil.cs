// Stands in for the native zip plug-in's ZipUtil, with System.IO.Compression.
using System.IO.Compression;

public static class ZipUtil
{
	/// <summary>Extracts every entry of the zip into the folder, replacing files already there.</summary>
	public static void Unzip(string zipFilePath, string location)
	{
		ZipFile.ExtractToDirectory(zipFilePath, location, true);
	}
}
