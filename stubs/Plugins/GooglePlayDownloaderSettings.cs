// Stands in for the Google Play expansion-file downloader plug-in's settings: the licence key and the
// split-binary switch that SB_BuildSettings publishes. No download is made.
public static class GooglePlayDownloaderSettings
{
	public static string base64_PublicKey = string.Empty;
	public static bool splitApplicationBinary;
}
