using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Data;

namespace ValnoNor.Loaders {
	/// <summary>
	/// Loads a scene and hands it its config through SB_BaseScene.SCENE_CONFIG_OBJECT. Each scene
	/// makes one with new and destroys it in its OnDestroy.
	/// </summary>
	public class SB_SceneLoader : Object {
		public const string LOADING_PROGRESS	= "loadingProgress";
		public const string LOADING_COMPLETE	= "loadingComplete";

		public delegate void LoadingDelegate(SB_SceneLoader loader, string eventType);
		public event LoadingDelegate OnLoadingProgress;
		public event LoadingDelegate OnLoadingComplete;

		/// <summary>
		/// The config is set even when null, so a scene never reads the config of an earlier one.
		/// Progress is reported as the load starts, complete once the engine has the request.
		/// </summary>
		public void loadLevel(string levelName, KeyValueObject config) {
			SB_BaseScene.SCENE_CONFIG_OBJECT = config;

			if(OnLoadingProgress != null) {
				OnLoadingProgress(this, LOADING_PROGRESS);
			}

			Application.LoadLevel(levelName);

			if(OnLoadingComplete != null) {
				OnLoadingComplete(this, LOADING_COMPLETE);
			}
		}

		public void OnDestroy() {
			OnLoadingProgress	= null;
			OnLoadingComplete	= null;
		}
	}
}
