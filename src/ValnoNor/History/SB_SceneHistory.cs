using UnityEngine;
using System.Collections.Generic;

namespace ValnoNor.History {
	/// <summary>
	/// The scenes visited, oldest first, kept across scenes; the last one is the current scene.
	/// </summary>
	public class SB_SceneHistory : MonoBehaviour {
		private static SB_SceneHistory _instance;

		private List<string> _scenes = new List<string>();

		public static SB_SceneHistory instance {
			get {
				if(_instance == null) {
					GameObject go = new GameObject("SB_SceneHistory");
					DontDestroyOnLoad(go);
					_instance = go.AddComponent<SB_SceneHistory>();
				}
				return _instance;
			}
		}

		public int Length {
			get { return _scenes.Count; }
		}

		/// <summary>
		/// A scene coming back is already the last item (GetPreviousItem(true) left it there), so it
		/// is not added twice.
		/// </summary>
		public void AddScene(string sceneName) {
			if(_scenes.Count == 0 || _scenes[_scenes.Count - 1] != sceneName) {
				_scenes.Add(sceneName);
			}
		}

		/// <summary>
		/// The scene before the current one, or string.Empty when there is none (nothing is then
		/// removed). pop removes the current scene, so the one returned becomes the last item.
		/// </summary>
		public string GetPreviousItem(bool pop) {
			if(_scenes.Count < 2) {
				return string.Empty;
			}
			if(!pop) {
				return _scenes[_scenes.Count - 2];
			}
			RemoveLastItem();
			return _scenes[_scenes.Count - 1];
		}

		public void RemoveLastItem() {
			if(_scenes.Count > 0) {
				_scenes.RemoveAt(_scenes.Count - 1);
			}
		}
	}
}
