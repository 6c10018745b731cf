// Stands in for the VoxelBusters native plug-ins: Unity's resume after native UI, and the device's
// share sheet, which writes what it is given (image, channel, text) under persistentDataPath/shared
// and logs it.
using System.IO;
using UnityEngine;

namespace VoxelBusters.Utility
{
	public static class MonoBehaviourExtensions
	{
		/// <summary>Undoes a pause left by native UI: a stopped time scale runs again.</summary>
		public static void ResumeUnity(this MonoBehaviour monoBehaviour)
		{
			if (Time.timeScale != 0f)
				return;
			Time.timeScale = 1f;
			Debug.Log("VoxelBusters: Unity resumed by " + monoBehaviour.name);
		}
	}
}

namespace VoxelBusters.NativePlugins
{
	public static class Sharing
	{
		/// <summary>
		/// Shares on a channel ("email", "facebook", "sharesheet"...): writes shared/N_channel.png (when
		/// png is given) and shared/N_channel.txt (channel, subject, recipients, text); returns the .txt path.
		/// </summary>
		public static string ShareImage(string channel, string text, byte[] png, string subject = null, string[] recipients = null)
		{
			string folder = Path.Combine(Application.persistentDataPath, "shared");
			Directory.CreateDirectory(folder);
			string stem = Path.Combine(folder, (Directory.GetFiles(folder, "*.txt").Length + 1) + "_" + channel);
			if (png != null)
				File.WriteAllBytes(stem + ".png", png);
			File.WriteAllText(stem + ".txt", "channel: " + channel + "\nsubject: " + subject + "\nrecipients: "
				+ (recipients == null ? string.Empty : string.Join(", ", recipients)) + "\n\n" + text);
			Debug.Log("Sharing: " + channel + " \"" + text + "\"" + (png == null ? " without image" : " with " + png.Length + " bytes of image") + " -> " + stem + ".txt");
			return stem + ".txt";
		}
	}
}
