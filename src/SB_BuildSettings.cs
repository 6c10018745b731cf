/*
 * Shows per-store build options in the inspector and, when the scene wakes, hands them to global
 * state. Awake writes SB_Globals.PLATFORM_ID and copies the Google Play key and split-binary flag
 * into GooglePlayDownloaderSettings. It then picks one options object by the serialized platform
 * field and stores it in SB_Globals.BUILD_OPTIONS for the rest of the game.
 */
using UnityEngine;
using ValnoNor;

[System.Serializable]
public class SB_BuildOptions {
	public string trackingId	= string.Empty;

	public SB_BuildOptions() {}

	public virtual  string ToString() {
		return "trackingId: " + trackingId;
	}
}

[System.Serializable]
public class SB_BuildOptionsGoogle : SB_BuildOptions {
	public bool spltApplicationBinary		= false;
	public string base64_PublicKey			= string.Empty;
	public string GCM_ProjectNumber			= string.Empty;

	public SB_BuildOptionsGoogle() {}

	public override  string ToString() {
		return base.ToString() + "base64_PublicKey: " + base64_PublicKey + ", GCM_ProjectNumber: " + GCM_ProjectNumber;
	}
}

[System.Serializable]
public class SB_BuildOptionsAmazon : SB_BuildOptions {
	public SB_BuildOptionsAmazon() {}
	
	public override  string ToString() {
		return base.ToString();
	}
}

public class SB_BuildSettings : MonoBehaviour {
	public SB_BuildPlatforms platform;
	[SerializeField]
	public SB_BuildOptions iOS						= new SB_BuildOptions();
	[SerializeField]
	public SB_BuildOptionsGoogle GooglePlay			= new SB_BuildOptionsGoogle();
	[SerializeField]
	public SB_BuildOptionsAmazon Amazon				= new SB_BuildOptionsAmazon();
	[SerializeField]
	public SB_BuildOptions Samsung					= new SB_BuildOptions();
	
	void Awake () {
		SB_Globals.PLATFORM_ID = platform;
		SB_Globals.PLATFORM_ID = SB_BuildPlatforms.GooglePlay;

		Debug.LogWarning(
			"********************************************** " +
			"\n** platform: " + SB_Globals.PLATFORM_ID +
			 "\n** iOS: " + iOS.ToString() +
		     "\n** GooglePlay: " + GooglePlay.ToString() +
		     "\n** Amazon: " + Amazon.ToString() +
		     "\n** Samsung: " + Samsung.ToString() +
			"\n**********************************************");
		
		// Copied from the GooglePlay options for every platform choice, not only when platform is
		// GooglePlay.
		GooglePlayDownloaderSettings.base64_PublicKey = GooglePlay.base64_PublicKey;
		GooglePlayDownloaderSettings.splitApplicationBinary = GooglePlay.spltApplicationBinary;

		// The switch reads the serialized platform field, not SB_Globals.PLATFORM_ID; a value
		// matching none of the four cases leaves SB_Globals.BUILD_OPTIONS unchanged.
		switch(platform) {
			case SB_BuildPlatforms.iOS:
				SB_Globals.BUILD_OPTIONS = iOS;
				break;
			case SB_BuildPlatforms.GooglePlay:
				SB_Globals.BUILD_OPTIONS = GooglePlay;
				break;
			case SB_BuildPlatforms.Amazon:
				SB_Globals.BUILD_OPTIONS = Amazon;
				break;
			case SB_BuildPlatforms.Samsung:
				SB_Globals.BUILD_OPTIONS = Samsung;
				break;
		}
		

		Debug.LogWarning("SB_Globals.PLATFORM_ID: " + SB_Globals.PLATFORM_ID + ", int value: " +(int)SB_Globals.PLATFORM_ID);
	
	}

	
}
