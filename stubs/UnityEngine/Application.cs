// Stands in for UnityEngine.Application: the platform, folders and network state the player sets, the loaded scene's
// name, LoadLevel (done at the end of the frame) and OpenURL (logged); the player is never the editor.
namespace UnityEngine
{
	public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static string dataPath { get; set; } = string.Empty;
		public static string persistentDataPath { get; set; } = string.Empty;
		public static RuntimePlatform platform { get; set; }
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		public static bool isEditor { get { return false; } }

		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }
	}
}
