/// <summary>
/// The app bundle's version. When it changes, the start installs the bundled default pack again
/// (see MelmeVioColouringPackVersionChecker).
/// </summary>
public static class CurrentBundleVersion
{
	public static readonly string version = "1.0";
}
