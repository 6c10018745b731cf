using ValnoNor.Base;

namespace ValnoNor.Popups {
	/// <summary>
	/// The popup types of the colouring menus.
	/// </summary>
	public class ColouringPopupManager : SB_PopupManager {
		public const int MAX_CREATIONS_ALERT_POPUP	= SB_PopupTypes.ALERT_POPUP;
		public const int CONTINUE_DRAWING_POPUP		= SB_PopupTypes.CONTINUE_DRAWING;
	}
}
