/*
 * Declares a popup with no behaviour beyond its base popup and a PHOTO_SAVED option name.
 */
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.UI;
using ValnoNor.Sound;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.Scenes;
using ValnoNor.Popups;

namespace ValnoNor.Popups {
	public class SB_CameraPopup: SB_BasePopup {
		public const string PHOTO_SAVED = "photoSaved";
		
		public SB_CameraPopup() {
		}
	}
}
