/*
 * Asks for confirmation before a profile is deleted, showing the current profile's picture and
 * name. Start looks up the picture renderer, avatar sprite and name field by scene path before
 * base.Start. Init fills them from SB_UserProfileManager's CurrentProfile. The cancel and ok
 * buttons report OPTION_CANCEL or OPTION_OK and play the outro.
 */
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Sound;
using ValnoNor.Data;
using ValnoNor.UI;
using ValnoNor.Controls;
using ValnoNor.History;
using ValnoNor.Scenes;
using ValnoNor.Appstore;
using ValnoNor.Popups;
using ValnoNor.Utils;
using ValnoNor.User;

namespace ValnoNor.Popups {
	public class SB_ConfirmProfileDeletePopup: SB_BasePopup {
		public const string OPTION_CANCEL = "optionCancel";
		public const string OPTION_OK = "optionOk";
		
		private MeshRenderer _customPic;
		private tk2dSprite _profilePic;
		private SB_TextField _profileNameText;
		
		public SB_ConfirmProfileDeletePopup() {}

		protected override void Start() {
			// GameObject.Find searches the whole scene by path, not just this popup's children.
			_customPic = GameObject.Find( "panel/profile/custom_pic" ).GetComponent<MeshRenderer>();
			_profilePic = GameObject.Find( "panel/profile/pic" ).GetComponent<tk2dSprite>();
			_profileNameText = GameObject.Find( "panel/profile/name" ).GetComponent<SB_TextField>();
			
			base.Start();
		}
		
		protected override void Init() {
			base.Init();
			
			SB_ProfileVO profileVO = SB_UserProfileManager.instance.CurrentProfile;
			print( "init delete: " + ( profileVO != null ? profileVO.avatarId : null ) );

			if( profileVO != null ) {
				// A "custom" avatar puts the profile's own texture on the mesh and hides the
				// sprite. Any other non-empty id selects that sprite and hides the mesh, and an
				// empty id leaves both visible.
				if( profileVO.avatarId == "custom" ) {
					_customPic.renderer.material.mainTexture = profileVO.customProfilePic;
					_profilePic.gameObject.SetActive( false );
				} else if( profileVO.avatarId.Length > 0 ) { // if there is an avatar link
					_profilePic.SetSprite( profileVO.avatarId );
					_customPic.gameObject.SetActive( false );
				}
				_profileNameText.text = profileVO.name;
			}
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
		
		protected override void OnDestroy() {
			// The text and sprite components are destroyed, while the custom picture renderer
			// reference is only released.
			if( _profileNameText != null ) {
				GameObject.Destroy( _profileNameText );
				_profileNameText = null;
			}
			
			if( _profilePic != null ) {
				GameObject.Destroy( _profilePic );
				_profilePic = null;
			}
			
			if( _customPic != null ) {
				_customPic = null;
			}
			
			base.OnDestroy();
		}
	}
}
