/*
 * Builds a menu scene whose title and four button labels come from the config XML, and routes each
 * button release to a shared web-view scene. Init fetches the text field and button components and
 * fills their text. OnBtnHandler lets the base class see every event first, then acts only on
 * "MouseUp", picking the action by the pressed button's GameObject name. Each page is described to
 * the web-view scene by a KeyValueObject holding a name plus an online and an offline URL read
 * from config link entries. DoContactUs builds a mailto link from config values, and OnDestroy
 * removes the cached components before the base teardown.
 */
using UnityEngine;
using System.Collections.Generic;
using ValnoNor.Utils;
using ValnoNor.Data;
using ValnoNor.Controls;

namespace ValnoNor.Scenes
{
	public class SB_MoreInfoScene : ValnoNor.Base.SB_BaseScene
	{
		private SB_TextField _titleText;
		private SB_Button _termsBtn;
		private SB_Button _privacyBtn;
		private SB_Button _contactBtn;
		private SB_Button _disclaimerBtn;
	
		protected override void Start ()
		{
			base.Start ();
	
			// settings
			_uiControls.ShowButtons (new List<string>{
				"ui_back_btn"
			});
		}
	
		protected override void Init ()
		{
			// The title object is searched scene-wide with GameObject.Find, while the buttons
			// below are looked up only among this scene's children via transform.Find.
			_titleText = GameObject.Find ("text/title").GetComponent<SB_TextField> ();
			_titleText.text = SB_Utils.GetNodeValueFromConfigXML ("config/copy/more_info/text", "title", "id");
			_termsBtn = transform.Find ("terms_btn").gameObject.GetComponent<SB_Button> ();
			_privacyBtn = transform.Find ("privacy_btn").gameObject.GetComponent<SB_Button> ();
			_contactBtn = transform.Find ("contact_btn").gameObject.GetComponent<SB_Button> ();
			_disclaimerBtn = transform.Find ("disclaimer_btn").gameObject.GetComponent<SB_Button> ();
			
			// Labels come from the shared "config/buttons/button" entries, so the parents area
			// buttons that use the same keys show the same text.
			_termsBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "terms", "id");
			_privacyBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "privacy", "id");
			_contactBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "contact", "id");
			_disclaimerBtn.label = SB_Utils.GetNodeValueFromConfigXML ("config/buttons/button", "disclaimer", "id");
		}
	
		protected override void OnBtnHandler (SB_Button btn, string eventType)
		{
			base.OnBtnHandler (btn, eventType);
	
			// Click event on button
			if (eventType == "MouseUp") {

				string btnLink = string.Empty;
				PlayButtonPressSound();
				
				// Cases match the child names used in Init; a button with any other name plays the
				// press sound and does nothing else.
				switch (btn.name) {
	
				
				case "terms_btn":
					LogButtonEvent("terms");
					// dataOb is declared in this first case and reassigned in the later ones,
					// because all switch sections share one scope.
					KeyValueObject dataOb = new KeyValueObject ();
					dataOb.SetKeyValue ("name", "Webview_Terms");
					dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_terms", "id"));
					dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_terms_offline", "id"));
					// Every page goes to the same "WebViewGeneric" scene; only the data object
					// differs between cases.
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
				case "disclaimer_btn":
					LogButtonEvent("disclaimer");
					dataOb = new KeyValueObject ();
					dataOb.SetKeyValue ("name", "Webview_Disclaimer");
					dataOb.SetKeyValue ("url", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_disclaimer", "id"));
					dataOb.SetKeyValue ("url_offline", SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_disclaimer_offline", "id"));
					LoadScene ("WebViewGeneric", dataOb, true);
					break;
				}
	
				if (btnLink != string.Empty)
					OpenExternalLink (btnLink);
			}
		}
		
		protected void DoContactUs ()
		{
			// Email, subject and body are all read from config, and subject and body go through
			// SB_Utils.EscapeString with "+" and "%20" before being joined into
			// "mailto:<email>?subject=<subject>&body=<body>", which is printed and then passed to
			// Application.OpenURL.
			string email = SB_Utils.GetNodeValueFromConfigXML ("config/links/link", "moreinfo_contact_us_email", "id");
			string subject = SB_Utils.EscapeString (SB_Utils.GetNodeValueFromConfigXML ("config/copy/more_info/text", "contact_us_title", "id"), "+", "%20");
			string body = SB_Utils.EscapeString (SB_Utils.GetNodeValueFromConfigXML ("config/copy/more_info/text", "contact_us_body", "id"), "+", "%20");
			print ("DoContactUs() mailto:" + email + "?subject=" + subject + "&body=" + body);
			Application.OpenURL ("mailto:" + email + "?subject=" + subject + "&body=" + body);
		}
	
		protected override void OnDestroy ()
		{
			// Destroy on a component removes only that component, not its GameObject; each field
			// is then nulled, and the null checks skip components that were never found or are
			// already destroyed.
			if (_titleText != null) {
				Destroy (_titleText);
				_titleText = null;
			}
			
			if (_termsBtn != null) {
				Destroy (_termsBtn);
				_termsBtn = null;
			}
			
			if (_privacyBtn != null) {
				Destroy (_privacyBtn);
				_privacyBtn = null;
			}
			
			if (_contactBtn != null) {
				Destroy (_contactBtn);
				_contactBtn = null;
			}
			
			if (_disclaimerBtn != null) {
				Destroy (_disclaimerBtn);
				_disclaimerBtn = null;
			}
	
			base.OnDestroy ();
		}
	}
}
