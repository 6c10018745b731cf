/*
 * Shows a confirmation alert with an ok button and an optional cancel button, reporting OPTION_OK
 * or OPTION_CLOSE before playing the outro. Start caches both buttons and their designed positions
 * and restores those positions on each start. When the SB_AlertPopupVO says there is no cancel
 * button, Start centres the ok button horizontally. Init then labels the buttons yes and no, or ok
 * alone, from the config copy, using the buttons Start assigned before calling base.Start.
 */
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.UI;
using ValnoNor.Sound;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.Scenes;
using ValnoNor.Popups;

public class SB_AlertPopup : SB_BasePopup {
	public const string OPTION_OK = "optionOK";

	private SB_Button _okBtn;
	private SB_Button _cancelBtn;
	
	private Vector3 _okPos;
	private Vector3 _cancelPos;

	protected override void Start() {
		_okBtn = transform.Find("panel/ok_btn").gameObject.GetComponent<SB_Button>();
		_cancelBtn = transform.Find("panel/cancel_btn").gameObject.GetComponent<SB_Button>();
		
		// The positions are read before any centring so they can be restored; centring sets only x
		// to 0 and keeps the original y and z.
		_okPos = _okBtn.transform.localPosition;
		_cancelPos = _cancelBtn.transform.localPosition;

		base.Start();

		SB_AlertPopupVO popupVO = vo as SB_AlertPopupVO;

		_okBtn.gameObject.SetActive( true );
		// If vo is not an SB_AlertPopupVO, the cancel button keeps whatever active state it
		// already has.
		if( popupVO != null ) {
			_cancelBtn.gameObject.SetActive( popupVO.ShowCancelBtn );
		}
		
		_okBtn.transform.localPosition = _okPos;
		_cancelBtn.transform.localPosition = _cancelPos;
		
		// There is no cancel button, so easiest way 
		// to center the ok button is by resetting the position
		//
		if( popupVO != null && !popupVO.ShowCancelBtn ) {
			// The camera anchor, when present, is disabled before the button is moved to x = 0.
			tk2dCameraAnchor cameraAnchor = _okBtn.transform.GetComponent<tk2dCameraAnchor>();
			if (cameraAnchor != null)
				cameraAnchor.enabled = false;

			_okBtn.transform.localPosition = new Vector3( 0, _okPos.y, _okPos.z );	
		}
	}

	protected override void Init() {
		base.Init();
		
		SB_Button okbtn = _okBtn.gameObject.GetComponent<SB_Button>();
		SB_Button cancelbtn = _cancelBtn.gameObject.GetComponent<SB_Button>();
		
		okbtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/alert_popup/text", "btn_yes", "id" );
		cancelbtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/alert_popup/text", "btn_no", "id" );

		SB_AlertPopupVO popupVO = vo as SB_AlertPopupVO;
		if( popupVO != null && !popupVO.ShowCancelBtn ) {
			okbtn.label = SB_Utils.GetNodeValueFromConfigXML( "config/copy/alert_popup/text", "btn_ok", "id" );
		}
	}

	protected override void OnBtnHandler( SB_Button btn, string eventType ) {
		base.OnBtnHandler( btn, eventType );
		
		if( eventType == SB_Button.MOUSE_UP ) {
			switch( btn.name ) {
				case "ok_btn":
					OptionChosen( OPTION_OK );
					PlayOutro( "Outro" );
				break;
				case "cancel_btn":
					OptionChosen( OPTION_CLOSE );
					PlayOutro( "Outro" );
				break;
			}
		}
	}
	
	protected override void OnDestroy() {
		_okBtn = null;
		_cancelBtn = null;
		
		base.OnDestroy();
	}
}
