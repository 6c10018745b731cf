// Stands in for UnityEngine.Resources: a path loads what the player's layouts build for it, a prefab template
// (EngineHost.Prefabs) made once and kept until UnloadUnusedAssets; a sound is a blank one.
using System;

namespace UnityEngine
{
	public static class Resources
	{
		/// <summary>The asset if it is of that type (a prefab's component when a component type is asked for), else null.</summary>
		public static Object Load(string path, Type systemTypeInstance)
		{
			Object asset = EngineHost.Asset(path);
			// The game's sounds are not part of it: a sound is a blank one.
			if (asset == null && systemTypeInstance == typeof(AudioClip)) return AudioClip.Create(path.Substring(path.LastIndexOf('/') + 1), 4410, 1, 44100, false);
			if (asset == null || systemTypeInstance.IsInstanceOfType(asset)) return asset;
			GameObject go = asset as GameObject;
			return go != null && typeof(Component).IsAssignableFrom(systemTypeInstance) ? go.GetComponent(systemTypeInstance) : null;
		}

		public static void UnloadUnusedAssets() { EngineHost.ForgetAssets(); }
	}
}
