// Stands in for UnityEngine.Application: the folders, platform and network state the player sets, the loaded
// scene's name, LoadLevel (done at the end of the frame), OpenURL (logged) and Quit.
namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor = 0, WindowsEditor = 7, Android = 11 }

	public enum NetworkReachability { NotReachable = 0, ReachableViaCarrierDataNetwork = 1, ReachableViaLocalAreaNetwork = 2 }

	public static class Application
	{
		public static string dataPath { get; set; } = string.Empty;
		public static string persistentDataPath { get; set; } = string.Empty;
		public static string streamingAssetsPath { get { return dataPath + "/StreamingAssets"; } }
		public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;
		public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;
		public static string loadedLevelName { get; internal set; } = string.Empty;

		/// <summary>The player is never the editor.</summary>
		public static bool isEditor { get { return platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.WindowsEditor; } }

		public static void LoadLevel(string name) { EngineHost.pendingLevel = name; }

		public static void OpenURL(string url) { Debug.Log("Application.OpenURL: " + url); }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
