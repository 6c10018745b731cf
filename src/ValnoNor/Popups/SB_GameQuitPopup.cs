/*
 * Asks the player to confirm quitting, using the fixed English title "Are you sure?" rather than
 * config copy. The cancel and ok buttons report OPTION_CANCEL or OPTION_OK and then play the
 * outro.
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
	public class SB_GameQuitPopup : SB_BasePopup {
		public const string OPTION_CANCEL = "optionCancel";
		public const string OPTION_OK = "optionOk";
		
		public SB_GameQuitPopup() {}

		protected override void Init() {
			base.Init();
			
			// title
			SetText( "Are you sure?", string.Empty );
		}
		
		protected override void OnBtnHandler( SB_Button btn, string eventType ) {
			base.OnBtnHandler( btn, eventType );
			
			if( eventType == SB_Button.MOUSE_UP ) {
				switch( btn.name ) {
					case "cancel_btn":
						OptionChosen( OPTION_CANCEL );
						PlayOutro( "Outro" );
					break;
					case "ok_btn":
						OptionChosen( OPTION_OK );
						PlayOutro( "Outro" );
					break;
				}
			}
		}
	}
}
