/*
 * Offers continue, reset, delete and duplicate actions for a drawing, with a second confirm stage
 * for reset and delete. Awake caches the options and confirm panels and their buttons and starts
 * on the options panel. Start hides any buttons listed in vo.data, and Init labels everything from
 * the config copy. Continue and duplicate report their option straight away. Reset and delete
 * store the pending option in _optionChosen and swap to the confirm panel, where yes reports it
 * and no returns to the options.
 */
using UnityEngine;
using System.Collections;
using ValnoNor.Base;
using ValnoNor.UI;
using ValnoNor.Sound;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.Scenes;
using ValnoNor.Data;
using ValnoNor.Popups;

namespace ValnoNor.Popups {
	public class SB_ContinueDrawingPopup: SB_BasePopup {
		public const string OPTION_CONTINUE_DRAWING = "optionContinueDrawing";
		public const string OPTION_RESET_DRAWING = "optionResetDrawing";
		public const string OPTION_DELETE_DRAWING = "optionDeleteDrawing";
		public const string OPTION_DUPLICATE_DRAWING = "optionDuplicateDrawing";
		
		private GameObject _options;
		private GameObject _confirm;
		
		private SB_Button _continueBtn;
		private SB_Button _resetBtn;
		private SB_Button _deleteBtn;
		private SB_Button _duplicateBtn;
		
		/// <summary>
		/// Holds the pending option from the moment reset or delete is chosen until the confirm
		/// panel is answered; empty when nothing is pending.
		/// </summary>
		private string _optionChosen = string.Empty;
		
		public SB_ContinueDrawingPopup() {}
		
		protected override void Awake() {
			base.Awake();
			
			_options = transform.Find( "panel/options" ).gameObject;
			_confirm = transform.Find( "panel/confirm" ).gameObject;
			
			_continueBtn = transform.Find( "panel/options/continue_btn" ).gameObject.GetComponent<SB_Button>();
			_resetBtn = transform.Find( "panel/options/reset_btn" ).gameObject.GetComponent<SB_Button>();
			_deleteBtn = transform.Find( "panel/options/delete_btn" ).gameObject.GetComponent<SB_Button>();
			_duplicateBtn = transform.Find( "panel/options/duplicate_btn" ).gameObject.GetComponent<SB_Button>();

			ShowOptions();
		}
		
		protected override void Start() {
			base.Start();

			ApplyExclusions();
		}
		
		protected override void Init() {
			base.Init();
			
			// set options labels
			_continueBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_continue", "id" );
			_resetBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_reset", "id" );
			_deleteBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_delete", "id" );
			_duplicateBtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_duplicate", "id" );
			
			// confirm btn labels
			SB_Button yesbtn = transform.Find( "panel/confirm/yes_btn" ).gameObject.GetComponent<SB_Button>();
			SB_Button nobtn = transform.Find( "panel/confirm/no_btn" ).gameObject.GetComponent<SB_Button>();
			
			yesbtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_yes", "id" );
			nobtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "btn_no", "id" );
		}

		public override void Close() {
			base.Close();
		}
		
		protected override void OnBtnHandler( SB_Button btn, string eventType ) {
			base.OnBtnHandler( btn, eventType );
			
			if( eventType == SB_Button.MOUSE_UP ) {
				warn( "btn.name: " + btn.name );
				switch( btn.name ) {
					// options buttons
					case "continue_btn":
						OptionChosen( OPTION_CONTINUE_DRAWING );
						PlayOutro( "Outro" );
					break;
					case "reset_btn":
						_optionChosen = OPTION_RESET_DRAWING;
						// The pressed button's label becomes the first line of the confirm title,
						// so the confirm panel names the action being confirmed.
						ShowConfirm( btn.label );
					break;
					case "delete_btn":
						_optionChosen = OPTION_DELETE_DRAWING;
						ShowConfirm( btn.label );
					break;
					case "duplicate_btn":
						OptionChosen( OPTION_DUPLICATE_DRAWING );
						PlayOutro( "Outro" );
					break;
					// confirm buttons
					case "no_btn":
						// Clearing the pending option means a later yes cannot report a choice the
						// player backed out of.
						_optionChosen = string.Empty;
						ShowOptions();
					break;
					case "yes_btn":
						// Reports whichever of reset or delete was stored when the confirm panel
						// opened.
						OptionChosen( _optionChosen );
						PlayOutro( "Outro" );
					break;
				}
			}
		}
		
		private void ShowOptions() {
			_options.SetActive( true );
			_confirm.SetActive( false );
		}
		
		private void ApplyExclusions() {
			// vo.data must be a KeyValueObject whose optional ExcludeOptions entry is an ArrayList
			// of option strings. Each matching string hides its button and unknown strings are
			// ignored. For example, a list holding only OPTION_DELETE_DRAWING leaves continue,
			// reset and duplicate visible.
			if ( vo != null && vo.data != null ) {
				KeyValueObject data = (KeyValueObject)vo.data;
				
				if ( data.ContainsKey( "ExcludeOptions" ) ) {
					ArrayList exclude = (ArrayList)data.GetValue( "ExcludeOptions" );
					for ( int i = 0; i < exclude.Count; i++ ) {
						string option = (string)exclude[ i ];
						switch ( option ) {
							case OPTION_CONTINUE_DRAWING:
								_continueBtn.gameObject.SetActive( false );
							break;
							case OPTION_RESET_DRAWING:
								_resetBtn.gameObject.SetActive( false );
							break;
							case OPTION_DELETE_DRAWING:
								_deleteBtn.gameObject.SetActive( false );
							break;
							case OPTION_DUPLICATE_DRAWING:
								_duplicateBtn.gameObject.SetActive( false );
							break;
						}
					}
				}
			}
		}
		
		private void ShowConfirm ( string btnLabel ) {
			UnityEngine.UI.Text title = transform.Find( "panel/confirm/title" ).GetComponent<UnityEngine.UI.Text>();
			// Example: pressing a button labelled Delete gives a title of Delete, a line break,
			// then the title_confirm copy.
			title.text = btnLabel + "\n" + SB_Utils.GetNodeValueFromConfigXML( "config/copy/continue_drawing_popup/text", "title_confirm", "id" );
			
			_options.SetActive( false );
			_confirm.SetActive( true );
		}

		protected override void OnDestroy() {
			base.OnDestroy();
			
			_options = null;
			_confirm = null;
			
			_continueBtn = null;
			_resetBtn = null;
			_deleteBtn = null;
			_duplicateBtn = null;
		}
	}
}
