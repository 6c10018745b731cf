/*
 * Shows the pause menu with music, grown-ups area, how-to-play, menu and continue buttons. Init
 * finds the buttons, labels them from the config buttons list and sets the music icon from
 * SB_SoundManager's muted flag. The music button toggles sound and keeps the popup open. Every
 * other button reports its option and plays the outro, and all but continue log a button event
 * first.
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
	public class SB_GamePausedPopup : SB_BasePopup {
		public const string OPTION_MUSIC = "optionMusic";
		public const string OPTION_PARENTS_AREA = "optionParentsArea";
		public const string OPTION_HOW_TO_PLAY = "optionHowToPlay";
		public const string OPTION_MENU = "optionMenu";
		
		private tk2dSprite _musicBtnSprite;
		
		private SB_Button _musicBtn;
		private SB_Button _grownUpsBtn;
		private SB_Button _helpBtn;
		private SB_Button _menuBtn;
		private SB_Button _continueBtn;
		
		public SB_GamePausedPopup() {}

		protected override void Init() {
			base.Init();
			
			// The sprite is found before UpdateMusicButton runs because that method sets its
			// image.
			_musicBtnSprite = transform.Find( "panel/music_btn/Sprite" ).GetComponent<tk2dSprite>();
			UpdateMusicButton();

			_musicBtn = transform.Find( "panel/music_btn" ).gameObject.GetComponent<SB_Button>();
			_grownUpsBtn = transform.Find( "panel/parentsarea_btn" ).gameObject.GetComponent<SB_Button>();
			_helpBtn = transform.Find( "panel/howtoplay_btn" ).gameObject.GetComponent<SB_Button>();
			_menuBtn = transform.Find( "panel/menu_btn" ).gameObject.GetComponent<SB_Button>();
			_continueBtn = transform.Find( "panel/continue_btn" ).gameObject.GetComponent<SB_Button>();
			
			_musicBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/buttons/button", "music", "id" );
			_grownUpsBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/buttons/button", "grownups", "id" );
			_helpBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/buttons/button", "help", "id" );
			_menuBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/buttons/button", "menu", "id" );
			_continueBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/buttons/button", "continue", "id" );
		}
		
		private void UpdateMusicButton() {
			print( "UpdateMusicButton SB_SoundManager.instance.muted: " + SB_SoundManager.instance.muted );
			// Unmuted shows the audio-on image and muted shows the audio-off image, so the icon
			// reflects the current state rather than the action.
			if( !SB_SoundManager.instance.muted ) {
				_musicBtnSprite.SetSprite( "ui_button_audio_on" );
			} else {
				_musicBtnSprite.SetSprite( "ui_button_audio_off" );
			}
		}

		protected override void OnBtnHandler( SB_Button btn, string eventType ) {
			base.OnBtnHandler( btn, eventType );
			
			if( eventType == SB_Button.MOUSE_UP ) {
				switch( btn.name ) {
					case "music_btn":
						// Mute is flipped first so the icon refresh, the OPTION_MUSIC report and
						// SB_UIControls' sound buttons all follow the new state; no outro is
						// played, so the popup stays open.
						SB_SoundManager.instance.muted = !SB_SoundManager.instance.muted;
						UpdateMusicButton();
						OptionChosen( OPTION_MUSIC );
						SB_UIControls.instance.UpdateSoundButtons();
					break;
					case "parentsarea_btn":
						LogButtonEvent("pausepopup_shop");
						OptionChosen( OPTION_PARENTS_AREA );
						PlayOutro( "Outro" );
					break;
					case "howtoplay_btn":
						LogButtonEvent("pausepopup_howtoplay");
						OptionChosen( OPTION_HOW_TO_PLAY );
						PlayOutro( "Outro" );
					break;
					case "menu_btn":
						LogButtonEvent("pausepopup_menu");
						OptionChosen( OPTION_MENU );
						PlayOutro( "Outro" );
					break;
					case "continue_btn":
						// Continue reports the base OPTION_CLOSE and logs no event.
						OptionChosen( OPTION_CLOSE );
						PlayOutro( "Outro" );
					break;
				}
			}
		}
		
		protected override void OnDestroy() {
			_musicBtnSprite = null;
			
			_musicBtn = null;
			_grownUpsBtn = null;
			_helpBtn = null;
			_menuBtn = null;
			_continueBtn = null;
			
			base.OnDestroy();
		}
	}
}
