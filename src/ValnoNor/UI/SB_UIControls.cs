using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.History;
using ValnoNor.Sound;

namespace ValnoNor.UI {
	/// <summary>
	/// The overlay of ui buttons kept across scenes (ui_back_btn, ui_menu_btn, ui_pause_btn,
	/// ui_parents_area_btn, ui_sound_btn), made from PREFAB on first use. Every press and release
	/// goes to OnUIControl. Unless the scene overrides it, ui_back_btn takes the current scene back
	/// one step in the history; ui_sound_btn switches the sound on or off.
	/// </summary>
	public class SB_UIControls : MonoBehaviour {
		public const string PREFAB = "Prefabs/SB_UIControls_Prefab";

		public delegate void UIControlDelegate(SB_Button btn, string eventType);
		public event UIControlDelegate OnUIControl;

		public SB_BaseScene currentScene;

		private static SB_UIControls _instance;

		private SB_Button[] _buttons;
		private bool _overrideBackButton;

		public static SB_UIControls instance {
			get {
				if(_instance == null) {
					GameObject go = (GameObject)Instantiate(Resources.Load(PREFAB, typeof(GameObject)));
					go.name = "SB_UIControls";
					_instance = go.GetComponent<SB_UIControls>();
				}
				return _instance;
			}
		}

		void Awake() {
			_instance = this;
			DontDestroyOnLoad(gameObject);

			_buttons = GetComponentsInChildren<SB_Button>(true);
			foreach(SB_Button btn in _buttons) {
				btn.OnPress		+= HandleButton;
				btn.OnRelease	+= HandleButton;
			}
			UpdateSoundButtons();
		}

		public void HideButtons() {
			ShowButtons(new List<string>());
		}

		/// <summary>
		/// Shows the named buttons only.
		/// </summary>
		public void ShowButtons(List<string> names) {
			foreach(SB_Button btn in _buttons) {
				btn.gameObject.SetActive(names.Contains(btn.name));
			}
		}

		public void ButtonsEnabled(bool val) {
			foreach(SB_Button btn in _buttons) {
				btn.isActive = val;
			}
		}

		/// <summary>
		/// True leaves ui_back_btn to the current scene's own handler.
		/// </summary>
		public void OverrideBackButton(bool val) {
			_overrideBackButton = val;
		}

		/// <summary>
		/// The sound button's icon (ui_sound_btn/Sprite) shows whether sound is on.
		/// </summary>
		public void UpdateSoundButtons() {
			Transform icon = transform.Find("ui_sound_btn/Sprite");
			if(icon != null) {
				icon.GetComponent<tk2dSprite>().SetSprite(SB_SoundManager.instance.muted ? "ui_button_audio_off" : "ui_button_audio_on");
			}
		}

		private void HandleButton(SB_Button btn, string eventType) {
			if(OnUIControl != null) {
				OnUIControl(btn, eventType);
			}

			if(eventType != SB_Button.MOUSE_UP) {
				return;
			}
			if(btn.name == "ui_sound_btn") {
				SB_SoundManager.instance.muted = !SB_SoundManager.instance.muted;
				UpdateSoundButtons();
			} else if(btn.name == "ui_back_btn" && !_overrideBackButton && currentScene != null) {
				string previousScene = SB_SceneHistory.instance.GetPreviousItem(true);
				if(previousScene != string.Empty) {
					currentScene.PlayOutroAndLoad(previousScene);
				}
			}
		}
	}
}
