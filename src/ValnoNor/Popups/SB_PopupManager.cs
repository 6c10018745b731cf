using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Base;

namespace ValnoNor.Popups {
	/// <summary>
	/// Opens a scene's popups, stacked: the last one opened is the current one. Each popup's
	/// started, open, option and closed events are passed on through OnPopupEvent; a closed popup
	/// leaves the stack before its closed event is passed on, and is then destroyed.
	/// </summary>
	public class SB_PopupManager : Object {
		public const int GATING_POPUP	= SB_PopupTypes.GATING_POPUP;
		public const int PAUSE_POPUP	= SB_PopupTypes.GAME_PAUSED_POPUP;
		public const int HELP_POPUP		= SB_PopupTypes.GAME_HELP_POPUP;
		public const int MENU_POPUP		= SB_PopupTypes.GAME_QUIT_POPUP;

		/// <summary>
		/// Each type's own prefab, opened when the popup is shown without a vo naming one.
		/// </summary>
		private static readonly Dictionary<int, string> PREFABS = new Dictionary<int, string> {
			{ SB_PopupTypes.GATING_POPUP, "Prefabs/SB_GatingPopup_Prefab" },
			{ SB_PopupTypes.GATING_POPUP_DELETE_PROFILE, "Prefabs/SB_GatingPopup_Prefab" },
			{ SB_PopupTypes.CONFIRM_DELETE_PROFILE_POPUP, "Prefabs/SB_ConfirmProfileDeletePopup_Prefab" },
			{ SB_PopupTypes.GAME_PAUSED_POPUP, "Prefabs/SB_GamePausedPopup_Prefab" },
			{ SB_PopupTypes.GAME_HELP_POPUP, "Prefabs/SB_HelpPopup_Prefab" },
			{ SB_PopupTypes.GAME_QUIT_POPUP, "Prefabs/SB_GameQuitPopup_Prefab" },
			{ SB_PopupTypes.CAMERA_POPUP, "Prefabs/SB_CameraPopup_Prefab" },
			{ SB_PopupTypes.ALERT_POPUP, "Prefabs/SB_AlertPopup_Prefab" },
			{ SB_PopupTypes.CONTINUE_DRAWING, "Prefabs/SB_ContinueDrawingPopup_Prefab" }
		};

		public delegate void PopupEventDelegate(SB_BasePopup popup, string eventType);
		public event PopupEventDelegate OnPopupEvent;

		private List<SB_BasePopup> _popups = new List<SB_BasePopup>();
		private List<int> _types = new List<int>();

		public int CurrentPopupType {
			get { return _types.Count > 0 ? _types[_types.Count - 1] : -1; }
		}

		public SB_BasePopup CurrentPopupScript {
			get { return _popups.Count > 0 ? _popups[_popups.Count - 1] : null; }
		}

		public GameObject CurrentPopupObject {
			get { return _popups.Count > 0 ? _popups[_popups.Count - 1].gameObject : null; }
		}

		public bool PopupIsShowing {
			get { return _popups.Count > 0; }
		}

		/// <summary>
		/// The vo's prefab is opened when it names one, else the type's own.
		/// </summary>
		public void ShowPopup(int popupType, SB_PopupVO vo) {
			string prefab = (vo != null && !string.IsNullOrEmpty(vo.prefabType)) ? vo.prefabType : PREFABS[popupType];
			GameObject popupObject = (GameObject)Instantiate(Resources.Load(prefab, typeof(GameObject)));

			SB_BasePopup popup = popupObject.GetComponent<SB_BasePopup>();
			popup.vo = vo;
			popup.OnPopupStarted	+= HandlePopupEvent;
			popup.OnPopupOpen		+= HandlePopupEvent;
			popup.OnOptionChosen	+= HandlePopupEvent;
			popup.OnPopupClosed		+= HandlePopupEvent;

			_popups.Add(popup);
			_types.Add(popupType);
		}

		private void HandlePopupEvent(SB_BasePopup popup, string eventType) {
			bool closed = eventType == SB_BasePopup.POPUP_CLOSED;
			if(closed) {
				int index = _popups.IndexOf(popup);
				if(index >= 0) {
					_popups.RemoveAt(index);
					_types.RemoveAt(index);
				}
			}

			if(OnPopupEvent != null) {
				OnPopupEvent(popup, eventType);
			}

			if(closed) {
				Destroy(popup.gameObject);
			}
		}

		/// <summary>
		/// Popups still open go with their scene.
		/// </summary>
		public void OnDestroy() {
			foreach(SB_BasePopup popup in _popups) {
				if(popup != null) {
					Destroy(popup.gameObject);
				}
			}
			_popups.Clear();
			_types.Clear();
			OnPopupEvent = null;
		}
	}
}
