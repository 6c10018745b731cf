/*
 * Reports whether the bundle version differs from the one stored in PlayerPrefs (default "1.0"),
 * storing the new version on a mismatch so later calls return false.
 */
using UnityEngine;


public class MelmeVioColouringPackVersionChecker
{
	
	public const string PACK_VERSION_CHECK_KEY = "MelmeVioColouringPackVersion";
	
	public MelmeVioColouringPackVersionChecker ()
	{
	}
	
	// Warning - setter side effect!
	public static bool HasPackVersionChanged()
	{
		string pack_version = PlayerPrefs.GetString(PACK_VERSION_CHECK_KEY, "1.0");
		if(pack_version != CurrentBundleVersion.version) {
			PlayerPrefs.SetString(PACK_VERSION_CHECK_KEY, CurrentBundleVersion.version);
			return true;
		}
		return false;
	}
}
