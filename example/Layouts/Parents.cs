// The grown-ups' part: the maths gate popup, the parents' area, more info, the web page scene and redeem codes.
using UnityEngine;
using UnityEngine.UI;
using ValnoNor.Controls;
using ValnoNor.Footer;
using ValnoNor.Input;
using ValnoNor.Scenes;
using ValnoNor.Utils;
using ValnoNor.WebView;

namespace Example.Layouts
{
	public static class Parents
	{
		const string KEYS = "1234567890QWERTYUIOPASDFGHJKLZXCVBNM";

		public static void Register()
		{
			Layout.Prefab("Prefabs/SB_GatingPopup_Prefab", Gate);
			Layout.Scene("ParentsArea", ParentsArea);
			Layout.Scene("MoreInfo", MoreInfo);
			Layout.Scene("WebViewGeneric", WebViewGeneric);
			Layout.Scene("RedeemCode", RedeemCode);
		}

		// Step 1 (the warning and its tick) and step 2 (the sum, the number pad, tick and delete) share the panel.
		static GameObject Gate()
		{
			GameObject panel = Layout.Popup("MelmeVioGatingPopup", typeof(MelmeVioGatingPopup));
			Btn(panel, "close_btn", 420f, 300f);
			GameObject step1 = panel.Child("step1");
			step1.Child("text").Label("body").At(0f, 80f);
			Btn(step1, "step1_tick_btn", 0f, -120f);
			GameObject step2 = panel.Child("step2");
			step2.Child("text").Label("body").At(0f, 170f);
			GameObject question = step2.Child("question").At(0f, 100f);
			question.Label("num1").At(-150f, 0f);
			GameObject op = question.Child("operator").At(-75f, 0f);
			op.Child("divide", typeof(SpriteRenderer));
			op.Child("multiply", typeof(SpriteRenderer));
			question.Label("num2");
			question.Label("answer").At(150f, 0f);
			step2.Label("try_again").At(0f, 40f);
			GameObject numbers = step2.Child("numbers").At(0f, -60f);
			for (int i = 0; i < 10; i++) Btn(numbers, "number_" + i + "_btn", -240f + 120f * (i % 5), -100f * (i / 5));
			Btn(step2, "delete_btn", -300f, -280f);
			Btn(step2, "tick_btn", 300f, -280f);
			return panel.transform.parent.gameObject;
		}

		// Home page: more games, more info, rate app and the two switches; info page: the four web pages.
		// The switches poll the mouse: sound's On/Off at screen (462, 324) / (562, 324), sharing's at y 224.
		static void ParentsArea()
		{
			GameObject scene = Layout.Go("SB_ParentsAreaScene", null, typeof(SB_ParentsAreaScene));
			scene.Child("WebViewHolder", typeof(SB_WebViewHandler)).Tagged("WebView");
			scene.Child("text").Label("title").At(0f, 300f);
			Btn(scene, "redeem_code_btn", -300f, -280f, 240f, 60f);
			Btn(scene, "help_btn", 300f, -280f, 240f, 60f);
			GameObject buttons = scene.Child("Buttons");
			GameObject home = buttons.Child("HomePage");
			Btn(home, "more_games_btn", 0f, 200f, 240f, 60f);
			Btn(home, "more_info_btn", 0f, 120f, 240f, 60f);
			Btn(home, "rate_app_btn", 0f, 40f, 240f, 60f);
			Toggle(home, "sound_control", -60f);
			Toggle(home, "share_control", -160f);
			GameObject info = buttons.Child("InfoPage");
			string[] pages = { "terms_btn", "privacy_btn", "contact_btn", "permissions_btn" };
			for (int i = 0; i < pages.Length; i++) Btn(info, pages[i], 0f, 200f - 80f * i, 240f, 60f);
			scene.Child("Footer", typeof(ParentsAreaFooter)).At(0f, -350f).Child("text").Label("legals");
		}

		static void MoreInfo()
		{
			GameObject scene = Layout.Go("SB_MoreInfoScene", null, typeof(SB_MoreInfoScene));
			scene.Child("text").Label("title").At(0f, 300f).Add<SB_TextField>();
			string[] pages = { "terms_btn", "privacy_btn", "contact_btn", "disclaimer_btn" };
			for (int i = 0; i < pages.Length; i++) Btn(scene, pages[i], 0f, 160f - 80f * i, 240f, 60f);
		}

		// The page fills the screen above a black bar; the scene shows the bar on waking.
		static void WebViewGeneric()
		{
			GameObject scene = Layout.Go("SB_WebViewGenericScene", null, typeof(SB_WebViewGenericScene));
			scene.Child("WebView", typeof(UniWebView)).Tagged("WebView");
			scene.Child("bottom_black_bar", typeof(SpriteRenderer)).At(0f, -369f).Scaled(1024f, 30f).Inactive();
		}

		// The keyboard's keys are named by their character (KEYS, in rows of ten) and "delete".
		static void RedeemCode()
		{
			GameObject scene = Layout.Go("SB_RedeemCodeScene", null, typeof(SB_RedeemCodeScene));
			scene.Child("text").Label("title").At(0f, 320f).Add<SB_TextField>();
			scene.Child("logos").Child("bugbies", typeof(tk2dSprite)).At(-400f, 300f);
			GameObject input = scene.Child("input_code").At(0f, 200f);
			input.Label("text_input").Add<SB_TextField>();
			input.Label("status_msg").Add<SB_TextField>();
			Btn(scene, "ok_btn", 360f, 200f);
			GameObject keyboard = scene.Child("Keyboard", typeof(SB_Keyboard)).At(0f, -120f);
			for (int i = 0; i < KEYS.Length; i++)
				Btn(keyboard, KEYS.Substring(i, 1), -405f + 90f * (i % 10), 150f - 90f * (i / 10), 80f, 80f, KEYS.Substring(i, 1));
			Btn(keyboard, "delete", 315f, -120f, 170f, 80f, "DEL");
			scene.Child("unlocked_content").Inactive().Child("image", typeof(tk2dSprite)).At(0f, -100f);
		}

		static GameObject Btn(GameObject parent, string name, float x, float y, float width = 80f, float height = 80f, string text = "")
		{
			GameObject btn = parent.Button(name, x, y, width, height);
			btn.Label("label").GetComponent<Text>().text = text;
			return btn;
		}

		// An SB_ToggleButton: its label, and the On and Off halves it tests the mouse against.
		static void Toggle(GameObject parent, string name, float y)
		{
			GameObject toggle = parent.Child(name, typeof(SB_ToggleButton)).At(0f, y);
			toggle.Label("label").At(-200f, 0f);
			GameObject halves = toggle.Child("Toggle");
			halves.Child("On").At(-50f, 0f).Box(80f, 80f).Child("Sprite", typeof(SpriteRenderer));
			halves.Child("Off").At(50f, 0f).Box(80f, 80f).Child("Sprite", typeof(SpriteRenderer));
		}
	}
}
