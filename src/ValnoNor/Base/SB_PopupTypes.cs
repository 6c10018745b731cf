/*
 * Integer identifiers 0 to 9 for popup kinds, grouped under global and DOODLE ME headings; each
 * value is distinct, so they can serve as keys or switch cases.
 */
using UnityEngine;

namespace ValnoNor.Base {
	public class SB_PopupTypes {

		// GLOBAL:
		public const int GATING_POPUP = 0;
		public const int GATING_POPUP_DELETE_PROFILE = 1;
		public const int CONFIRM_DELETE_PROFILE_POPUP = 2;
		
		// DOODLE ME:
		public const int GAME_PAUSED_POPUP = 3;
		public const int GAME_HELP_POPUP = 4;
		public const int GAME_DIFFICULTY_SELECTION_POPUP = 5;
		public const int GAME_QUIT_POPUP = 6;
		public const int CAMERA_POPUP = 7;
		public const int ALERT_POPUP = 8;
		
		public const int CONTINUE_DRAWING = 9;

		public SB_PopupTypes() {}
	}
}
