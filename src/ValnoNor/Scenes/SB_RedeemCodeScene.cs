/*
 * Lets a player type a code on an on-screen keyboard and checks it against the pack code table to
 * unlock content. Start caches the OK button and keyboard and picks a random logo sprite; Init
 * reads the message copy from config and finds the input and status fields. On each ready frame
 * the keyboard string is copied into the input field. Pressing OK runs the check, which swaps the
 * input field for a status message until the next keystroke hides it again.
 */
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Data;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.User;
using ValnoNor.Input;

namespace ValnoNor.Scenes
{
	public class SB_RedeemCodeScene : ValnoNor.Base.SB_BaseScene
		{
			private GameObject _textInputGameObj;
			private GameObject _statusMsgGameObj;
	
			private SB_TextField _titleText;
			private SB_TextField _codeInputText;
			private SB_TextField _statusMsgText;
	
			private string _codePromptTxt;
			private string _codeIncorrectTxt;
			private string _codeCorrectTxt;
			private string _codeUsedTxt;
			private SB_Button _okButton;
			private string _lastKeyboardText = string.Empty;
			/// <summary>
			/// Holds the last upper-cased input that was checked, so pressing OK again with
			/// unchanged text does nothing.
			/// </summary>
			private string _lastTested = string.Empty;
			private SB_Keyboard _keyboard;
	
			protected override void Start ()
			{
				base.Start ();
	
				// settings
				_uiControls.ShowButtons (new System.Collections.Generic.List<string>{
					"ui_back_btn"
				});
	
				_okButton = transform.Find ("ok_btn").GetComponent<SB_Button> ();
				_keyboard = transform.Find("Keyboard").GetComponent<SB_Keyboard>();
	
				int randomBugbieIndex = 1 + Random.Range (0, 7); // random number between 01 - 07
				tk2dBaseSprite logo = transform.Find ("logos/bugbies").GetComponent<tk2dBaseSprite> ();
				// For example, Random.Range returning 0 gives index 1 and the sprite "bugbies_01".
				logo.SetSprite ("bugbies_0" + randomBugbieIndex);
			}
	
			protected override void Init ()
			{
				_titleText = transform.Find ("text/title").GetComponent<SB_TextField> ();
				_titleText.text = SB_Utils.GetNodeValueFromConfigXML ("config/copy/redeem/text", "title", "id");
	
				_codePromptTxt = SB_Utils.GetNodeValueFromConfigXML ("config/copy/redeem/text", "enter_code", "id");
				_codeIncorrectTxt = SB_Utils.GetNodeValueFromConfigXML ("config/copy/redeem/text", "incorrect_code", "id");
				_codeCorrectTxt = SB_Utils.GetNodeValueFromConfigXML ("config/copy/redeem/text", "correct_code", "id");
				_codeUsedTxt = SB_Utils.GetNodeValueFromConfigXML ("config/copy/redeem/text", "already_used", "id");
	
				_titleText = GameObject.Find ("text/title").GetComponent<SB_TextField>();
				_textInputGameObj = GameObject.Find ("input_code/text_input");
				_codeInputText = _textInputGameObj.GetComponent<SB_TextField> ();
				_statusMsgGameObj = GameObject.Find ("input_code/status_msg");
				_statusMsgText = _statusMsgGameObj.GetComponent<SB_TextField> ();
				// The status message starts hidden, so only the input field shows until the first
				// check.
				_statusMsgGameObj.SetActive (false);
			}
	
			protected override void OnBtnHandler (SB_Button btn, string eventType)
			{
				base.OnBtnHandler (btn, eventType);
	
				// Click event on button
				if (eventType == "MouseUp") {
					switch (btn.name) {
	
					case "ok_btn":
						OKBtnPressed ();
						break;
					}
				}
			}
	
			protected override void UpdateReady ()
			{
				base.UpdateReady ();
	
				// Copies only when the strings differ, and each change hides the status message;
				// after a wrong code both are cleared to empty, so they match and the message
				// stays up until a key is pressed.
				string keyboardString = _keyboard.GetString();
				if (keyboardString != _codeInputText.text) {
					HideStatusMessage();
					_codeInputText.text = keyboardString;
				}
			}
	
			private void OKBtnPressed ()
			{
				// Both sides are upper-cased, so "abc" matches a code stored as "ABC".
				string inputText = _codeInputText.text.ToUpper();
				if(inputText == _lastTested) {
					return;
				}
				
				_lastTested = inputText;
				
				// "RESET" resets pack unlocks through the profile manager and shows a literal
				// message instead of config copy.
				if (inputText == "RESET") {
					SB_UserProfileManager.instance.ResetPacks ();
					ShowStatusMessage ("Packs reset");
					return;
				}
				// Each row of PACK_CODES holds a pack id in column 0, parsed with int.Parse, and
				// its code in column 1; the first matching row ends the method.
				for (int i = 0; i < SB_Globals.PACK_CODES.GetLength (0); i++) {
					string packId = SB_Globals.PACK_CODES [i, 0];
					string packCode = SB_Globals.PACK_CODES [i, 1].ToUpper();
					
					// Unlock state is read for every row scanned, before its code is compared.
					bool packAlreadyUnlocked = SB_UserProfileManager.instance.PackIsUnlocked (int.Parse(packId));
					
					if (inputText == packCode) {
						
						if (packAlreadyUnlocked) {
							warn ("CORRECT! PACK ALREADY UNLOCKED!");
							ShowStatusMessage (_codeUsedTxt);
							
						} else {
							warn ("CORRECT! UNLOCKING PACK");
							SB_UserProfileManager.instance.UnlockPack (int.Parse(packId));
							LogPackUnlockedEvent(int.Parse(packId));
							
							ShowStatusMessage (_codeCorrectTxt);
							
							_keyboard.HideKeyboard();
							
							// show unlocked packs content
							tk2dBaseSprite unlockImage = transform.Find ("unlocked_content/image").gameObject.GetComponent<tk2dBaseSprite> ();
							// The sprite name is built from the id string, e.g. id "3" gives
							// "unlock_image_3".
							unlockImage.SetSprite ("unlock_image_" + packId);
							transform.Find ("unlocked_content").gameObject.SetActive (true);
							
						}
						return;
					}
				}
				warn ("INCORRECT");
	
				// Clearing both the keyboard and the field keeps their strings equal, so
				// UpdateReady does not hide the message shown next.
				_keyboard.SetString(string.Empty);
				_codeInputText.text = string.Empty;
				ShowStatusMessage (_codeIncorrectTxt);
			}
	
			private void ShowStatusMessage (string msg)
			{
				// Status and input share one spot: showing a message hides the input field, and
				// HideStatusMessage swaps them back and clears the text.
				_textInputGameObj.SetActive (false);
				_statusMsgGameObj.SetActive (true);
				_statusMsgText.text = msg;
			}
	
			private void HideStatusMessage ()
			{
				_textInputGameObj.SetActive (true);
				_statusMsgGameObj.SetActive (false);
				_statusMsgText.text = string.Empty;
			}
	
			protected override void OnDestroy ()
			{
				_titleText = null;
				_codeInputText = null;
				_okButton = null;
				
				// Only the keyboard component is destroyed; the other references are just dropped.
				if (_keyboard != null) {
					Destroy (_keyboard);
					_keyboard = null;
				}
				
				base.OnDestroy ();
			}
		}
}
