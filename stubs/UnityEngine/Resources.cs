// Stands in for UnityEngine.Resources: a path loads what the player's layouts build for it, a prefab template
// (EngineHost.Prefabs) made once and kept until UnloadUnusedAssets; a sound is a blank one.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The asset if it is of that type, else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = EngineHost.Asset(path);
			// The game's sounds are not part of it: a sound is a blank one.
			if (asset == null && systemTypeInstance == typeof(AudioClip)) return AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1), 4410, 1, 44100, false);
			return asset != null && systemTypeInstance.IsInstanceOfType(asset) ? asset : null;
		}

		public static void UnloadUnusedAssets() { EngineHost.ForgetAssets(); }
	}
}
