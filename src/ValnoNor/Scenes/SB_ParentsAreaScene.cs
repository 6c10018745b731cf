/*
 * Runs a parents' menu with two button pages, home and info, shown by activating one of two child
 * groups. Init caches the controls, labels them from config, sets button visibility by network
 * state, wires the sound and sharing toggles, and restores the page held in a static field, so the
 * last chosen page survives leaving and re-entering the scene. OnBtnHandler handles releases: back
 * steps from the info page to home or leaves through scene history, and the other buttons open
 * scenes, web views or a store link. Mute state lives in SB_SoundManager and sharing state in the
 * PlayerPrefs key "SharingEnabled".
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using ValnoNor.User;
using ValnoNor.Sound;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.WebView;
using ValnoNor.Data;
using ValnoNor.History;

namespace ValnoNor.Scenes
{
	public class SB_ParentsAreaScene : ValnoNor.Base.SB_BaseScene
		{
			private int[] BUTTON_POSITIONS = new int[5] { -162, -81, 0, 81, 162 };

			private const int PAGE_HOME = 0;
			private const int PAGE_INFO = 1;
			/// <summary>
			/// PAGE is static, so it outlives each scene instance and starts at PAGE_HOME; Init
			/// shows whichever page was set last.
			/// </summary>
			private static int PAGE = PAGE_HOME;

			private Text _titleText;
			/// <summary>
			/// Found by the "WebView" tag in Init and stays null when no object has that tag.
			/// </summary>
			protected SB_WebViewHandler _webViewHandler;
			private SB_Button _redeemCodeBtn;
			private SB_Button _moreGamesBtn;
			private SB_Button _moreInfoBtn;
			private SB_Button _helpBtn;
			private SB_Button _rateAppBtn;
			private SB_Button _termsBtn;
			private SB_Button _privacyBtn;
			private SB_Button _contactBtn;
			private SB_Button _permissionsBtn;
			private SB_ToggleButton _soundBtn;
			private SB_ToggleButton _shareBtn;


			protected override void Start ()
				{
					GameObject webViewHolder = transform.Find ("WebViewHolder").gameObject;

					base.Start ();

					// settings
					_uiControls.ShowButtons (new List<string>{
						"ui_back_btn"
					});

					// Turned on here and off again in OnDestroy; this scene's OnBtnHandler has its
					// own "ui_back_btn" case.
					_uiControls.OverrideBackButton (true);
				}
				
				
				

				/*
				*	Toggle visibility of two button groups
				*		pnum :: int :: id of which to display
				*/
				private void SetPage(int pnum) {
					// PAGE is stored before the groups are toggled, so a value other than
					// PAGE_HOME or PAGE_INFO is kept but leaves both groups as they were.
					PAGE = pnum;		

					if (PAGE == PAGE_HOME) {
						transform.Find ("Buttons/HomePage").gameObject.SetActive(true);
						transform.Find ("Buttons/InfoPage").gameObject.SetActive(false);
					} else if(PAGE == PAGE_INFO) {
						transform.Find ("Buttons/HomePage").gameObject.SetActive(false);
						transform.Find ("Buttons/InfoPage").gameObject.SetActive(true);
					}
					
				}//:SetPage()
				

				protected override void Init ()
				{
					// The title here is a UnityEngine.UI Text, not an SB_TextField as in the other
					// scenes.
					_titleText = transform.Find ("text/title").GetComponent<Text> ();
					_titleText.text = SB_Utils.GetNodeValueFromConfigXML ("config/copy/parents/text", "title", "id");

					// Redeem and help buttons sit outside the two page groups, so SetPage never
					// hides them; SetupButtons does.
					_redeemCodeBtn = transform.Find ("redeem_code_btn").gameObject.GetComponent<SB_Button> ();
					_moreGamesBtn = transform.Find ("Buttons/HomePage/more_games_btn").gameObject.GetComponent<SB_Button> ();
					_moreInfoBtn = transform.Find ("Buttons/HomePage/more_info_btn").gameObject.GetComponent<SB_Button> ();
					_helpBtn = transform.Find ("help_btn").gameObject.GetComponent<SB_Button> ();
					_rateAppBtn = transform.Find ("Buttons/HomePage/rate_app_btn").gameObject.GetComponent<SB_Button> ();
					_termsBtn = transform.Find ("Buttons/InfoPage/terms_btn").gameObject.GetComponent<SB_Button> ();
					_privacyBtn = transform.Find ("Buttons/InfoPage/privacy_btn").gameObject.GetComponent<SB_Button> ();
					_contactBtn = transform.Find ("Buttons/InfoPage/contact_btn").gameObject.GetComponent<SB_Button> ();
					_permissionsBtn = transform.Find ("Buttons/InfoPage/permissions_btn").gameObject.GetComponent<SB_Button> ();
					_soundBtn = transform.Find ("Buttons/HomePage/sound_control").gameObject.GetComponent<SB_ToggleButton> ();
					_shareBtn = transform.Find ("Buttons/HomePage/share_control").gameObject.GetComponent<SB_ToggleButton> ();

					_redeemCodeBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "redeemcode", "id");
					_moreGamesBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "moregames", "id");
					_moreInfoBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "moreinfo", "id");
					_helpBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "help", "id");
					_rateAppBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "rateapp", "id");
					_soundBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "sound", "id");
					_shareBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "sharing", "id");
					_termsBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "terms", "id");
					_privacyBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "privacy", "id");
					_contactBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "contact", "id");
					// The permissions button takes the "disclaimer" label and, in OnBtnHandler,
					// opens the disclaimer pages.
					_permissionsBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "disclaimer", "id");

					// Must run after the lookups above, because it toggles these buttons and
					// assigns the toggle callbacks.
					SetupButtons ();

					// retrieve the webview handler
					GameObject webViewObj = GameObject.FindGameObjectWithTag ("WebView");
					if (webViewObj != null)
						_webViewHandler = webViewObj.GetComponent<SB_WebViewHandler> ();

					// Restores the page from the static PAGE; for example, opening Terms from the
					// info page and coming back lands on the info page again.
					SetPage(PAGE);

					// check for toggle image

					bool enableSharingBtnState = true;
					// A missing key means sharing is on; a stored 0 means off and any other stored
					// integer means on.
					if (PlayerPrefs.HasKey ("SharingEnabled")) {
						int sharingEnabled = PlayerPrefs.GetInt ("SharingEnabled");
						enableSharingBtnState = sharingEnabled == 0 ? false : true;
					}
					
					_shareBtn.SetToggleState(enableSharingBtnState);
				}
		
				private void SetupButtons ()
				{
					float helpBtnY = _helpBtn.transform.position.y;
		
					// Any reachability other than NotReachable counts as online and shows more
					// games, more info and rate app; redeem and help are hidden in both branches,
					// and the offline branch leaves the more info button in whatever state it
					// already has.
					if (Application.internetReachability != NetworkReachability.NotReachable) {
						_redeemCodeBtn.gameObject.SetActive(false);
						_moreGamesBtn.gameObject.SetActive(true);
						_moreInfoBtn.gameObject.SetActive(true);
						_helpBtn.gameObject.SetActive (false);
						_rateAppBtn.gameObject.SetActive (true);
						
					} else {
						_redeemCodeBtn.gameObject.SetActive(false);
						_moreGamesBtn.gameObject.SetActive(false);
						_helpBtn.gameObject.SetActive (false);
						_rateAppBtn.gameObject.SetActive (false);
					}

					// Callbacks are assigned before the sound toggle's initial state is set, and
					// that state is the inverse of the sound manager's muted flag.
					_soundBtn.OnToggleChange = new System.Action<bool>(SoundChange);
					_soundBtn.SetToggleState (!SB_SoundManager.instance.muted);
					_shareBtn.OnToggleChange = new System.Action<bool>(ShareChange);
					
				}
				
				/// <summary>
				/// A true value means sound on, so muted is set to its negation; the event records
				/// "soundEnabled" as "True" or "False" from bool.ToString, and the press sound
				/// plays after the new mute setting is applied.
				/// </summary>
				private void SoundChange(bool val) {
					Dictionary<string, string> dict = new Dictionary<string, string>()
					{
					    { "soundEnabled", val.ToString() },
					};
					LogButtonEvent(_soundBtn.gameObject.name, dict);

					SB_SoundManager.instance.muted = !val;

					PlayButtonPressSound();
				}
				
				private void ShareChange(bool val) {
					Dictionary<string, string> dict = new Dictionary<string, string>()
					{
					    { "shareEnabled", val.ToString() },
					};
					LogButtonEvent(_shareBtn.gameObject.name, dict);

					// Stored as 1 or 0, the encoding Init reads back on the next visit.
					int enableSharing = val == true ? 1 : 0;
					PlayerPrefs.SetInt("SharingEnabled", enableSharing);

					PlayButtonPressSound();
				}

				/// <summary>
				/// Unlike the other scenes, this handler does not call base.OnBtnHandler, so every
				/// release is handled only by the switch below.
				/// </summary>
				protected override void OnBtnHandler (SB_Button btn, string eventType)
				{
					// Click event on button
					if(eventType == "MouseUp") {
						PlayButtonPressSound();
						
						KeyValueObject dataOb;
						// Only the rate app case assigns btnLink, so only that case reaches
						// OpenExternalLink after the switch.
						string btnLink = string.Empty;

						
					switch (btn.name) {
		
						case "ui_back_btn":
						// On the home page back disables the buttons, plays the "Outro" animation
						// and loads the previous scene from history; on the info page it only
						// switches back to home and stays in this scene.
						if(PAGE == PAGE_HOME) {
							ButtonsEnabled(false);
							PlayOutroAndLoad (SB_SceneHistory.instance.GetPreviousItem(true), "Outro");
						}
						else {
							SetPage(PAGE_HOME);
						}
						break;
						
						
						case "redeem_code_btn":
						LogButtonEvent("redeem");
						// Redeem and help leave through the "Outro" animation, while the web-view
						// pages load directly with LoadScene.
						PlayOutroAndLoad ("RedeemCode", "Outro");
						
						break;
						
						
						case "more_info_btn":
						LogButtonEvent("moreinfo");
						
						// Switches to the info page inside this scene instead of loading a
						// separate scene.
						SetPage(PAGE_INFO);
						
					
						break;


						case "more_games_btn":
						LogButtonEvent("moregames");

						dataOb = new KeyValueObject();
						dataOb.SetKeyValue("name", "Webview_MoreGames");
						dataOb.SetKeyValue("url", SB_Utils.GetNodeValueFromConfigXML("config/links/link", "parents_more_games", "id"));
						dataOb.SetKeyValue("url_offline", SB_Utils.GetNodeValueFromConfigXML("config/links/link", "parents_more_games_offline", "id"));
						LoadScene("WebViewGeneric", dataOb, true);
			
						break;

						
						case "help_btn":
						LogButtonEvent("help");
						
						PlayOutroAndLoad ("Help", "Outro");
						
						break;
						
						
						case "rate_app_btn":
						LogButtonEvent ("rateapp");
						
						// The iOS link is the default; GooglePlay, Amazon and Samsung builds
						// replace it, Amazon also passing it through ParseAmazonStoreLink, and any
						// other platform keeps the iOS link.
						btnLink = SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "parents_rate_app_ios", "id");
						if (SB_Globals.PLATFORM_ID == SB_BuildPlatforms.GooglePlay) {
							btnLink = SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "parents_rate_app_android", "id");
						} else if (SB_Globals.PLATFORM_ID == SB_BuildPlatforms.Amazon) {
							btnLink = SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "parents_rate_app_android_amazon", "id");
							btnLink = SB_Utils.ParseAmazonStoreLink(btnLink);
						} else if (SB_Globals.PLATFORM_ID == SB_BuildPlatforms.Samsung) {
							btnLink = SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "parents_rate_app_android_samsung", "id");
						}
						
						break;
						
						case "terms_btn":
						LogButtonEvent("terms");
							// Terms, privacy, contact and permissions send the same web-view data,
							// built from the same link ids, as the more-info scene.
							dataOb = new KeyValueObject ();
							dataOb.SetKeyValue ("name", "Webview_Terms");
							dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_terms", "id"));
							dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_terms_offline", "id"));
							LoadScene ("WebViewGeneric", dataOb, true);
							break;
						case "privacy_btn":
						LogButtonEvent("privacy");
							dataOb = new KeyValueObject ();
							dataOb.SetKeyValue ("name", "Webview_Privacy");
							dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_privacy", "id"));
							dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_privacy_offline", "id"));
							LoadScene ("WebViewGeneric", dataOb, true);
							break;
						case "contact_btn":
						LogButtonEvent("contact");
							dataOb = new KeyValueObject ();
							dataOb.SetKeyValue ("name", "Webview_ContactUs");
							dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_contact_us", "id"));
							dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_contact_us_offline", "id"));
							LoadScene ("WebViewGeneric", dataOb, true);
							break;
						case "permissions_btn":
						LogButtonEvent("permissions");
							dataOb = new KeyValueObject ();
							dataOb.SetKeyValue ("name", "Webview_Disclaimer");
							dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_disclaimer", "id"));
							dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_disclaimer_offline", "id"));
							LoadScene ("WebViewGeneric", dataOb, true);
							break;
					}
		
						
						// An empty link is neither logged nor opened.
						if(btnLink != string.Empty) {
							log("url: " + btnLink);
							OpenExternalLink(btnLink);
						}
					}
				}
		
				
				protected override void OnDestroy ()
				{
					// The title and web view handler components are destroyed, the toggles'
					// callbacks are cleared before their references are dropped, and the remaining
					// buttons are only dereferenced.
					if (_titleText != null) {
						Destroy (_titleText);
						_titleText = null;
					}
		
					if (_webViewHandler != null) {
						Destroy (_webViewHandler);
						_webViewHandler = null;
					}
		
					_soundBtn.OnToggleChange = null;
					_soundBtn = null;
					_shareBtn.OnToggleChange = null;
					_shareBtn = null;
		
					_redeemCodeBtn = null;
					_moreGamesBtn = null;
					_moreInfoBtn = null;
					_helpBtn = null;
					_rateAppBtn = null;
					_termsBtn = null;
					_permissionsBtn = null;
					_privacyBtn = null;
					_contactBtn = null;
		
					// remove override
					_uiControls.OverrideBackButton (false);
		
					base.OnDestroy ();
				}
			}
}
