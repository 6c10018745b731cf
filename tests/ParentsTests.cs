/*
 * Drives the maths gate popup, the parents' area, the web page scene and the redeem code scene
 * through the player's commands, and reads the results back from the scene, the engine log,
 * PlayerPrefs and the user profile. The gate helpers work together: Answer reads the shown
 * question, Enter types a number digit by digit and presses tick, and Digits presses single number
 * keys. OpenGate opens the gate directly over any scene, while PlayThenPause reaches it the way a
 * player does, from the paused example game. Tests that change globals such as the platform or the
 * pack codes put them back in finally blocks.
 */
using System;
using System.Globalization;
using System.Linq;
using Example;
using UnityEngine;
using ValnoNor;
using ValnoNor.Base;
using ValnoNor.Popups;
using ValnoNor.Sound;
using ValnoNor.User;
using Xunit;

namespace Tests
{
	/// <summary>The maths gate, the parents' area, more info, the web page scene and redeem codes.</summary>
	public class ParentsTests : PlayerTest
	{
		/// <summary>
		/// Paths under the gate popup's clone; the question parts all sit under step2.
		/// </summary>
		private const string Gate = "MelmeVioGatingPopup(Clone)/panel/";
		private const string Question = Gate + "step2/question/";
		private const string Home = "SB_ParentsAreaScene/Buttons/HomePage/";
		private const string Info = "SB_ParentsAreaScene/Buttons/InfoPage/";
		private const string Redeem = "SB_RedeemCodeScene/";

		/// <summary>The gate as a scene opens it, over the scene showing.</summary>
		private static void OpenGate(string data)
		{
			// The data argument names where a right answer leads; ParentsArea is loaded
			// afterwards. The two frames let the popup build before anything is looked up.
			UnityEngine.Object.FindObjectOfType<SB_BaseScene>().ShowPopup(SB_PopupTypes.GATING_POPUP, new SB_PopupVO(SB_PopupTypes.GATING_POPUP, null, "Grown-ups", "Answer", data));
			Player.Frames(2);
		}

		/// <summary>The example game, paused, its parents option chosen.</summary>
		private void PlayThenPause()
		{
			Player.Start("ExampleGame");
			// Picks level 1 in the difficulty popup, then pauses; the next press opens the gate
			// from the paused popup.
			Run("frames 5", "press SB_DifficultySelect(Clone)/level1_btn", "frames 5", "press SB_UIControls/ui_pause_btn", "frames 2");
			Run("press SB_GamePausedPopup(Clone)/panel/parentsarea_btn", "frames 2");
		}

		private static int Answer()
		{
			// For example 12 and 4 with the divide sign give 3, and 4 and 5 without it give 20.
			// The division is exact because the questions keep a divisible by b.
			int a = int.Parse(TextAt(Question + "num1")), b = int.Parse(TextAt(Question + "num2"));
			return Find(Question + "operator/divide") != null ? a / b : a * b;
		}

		private void Digits(string digits)
		{
			// Every character is its own key press, so 20 presses number_2_btn and then
			// number_0_btn.
			foreach (char c in digits) Run("press " + Gate + "step2/numbers/number_" + c + "_btn");
		}

		private void Enter(int n)
		{
			// Negative numbers are never passed here; a minus sign would name a key that does not
			// exist.
			Digits(n.ToString());
			Run("press " + Gate + "step2/tick_btn");
		}

		private void EnterCode(string code)
		{
			// Each character presses the keyboard key named after it, then ok submits the code.
			foreach (char c in code) Run("press " + Redeem + "Keyboard/" + c);
			Run("press " + Redeem + "ok_btn");
		}

		private static string Status()
		{
			// GameObject.Find does not return inactive objects, so null here means no status
			// message is showing.
			return Find(Redeem + "input_code/status_msg") == null ? null : TextAt(Redeem + "input_code/status_msg");
		}

		private static string PageUrl()
		{
			// The url is read from the UniWebView component on the web view scene's WebView
			// object.
			return Find("SB_WebViewGenericScene/WebView").GetComponent<UniWebView>().url;
		}

		[Fact]
		public void GateWarnsOnceThenTheRightAnswerPasses()
		{
			// On the first opening the gate shows its grown-up warning in step1 and hides step2
			// until the tick is pressed.
			PlayThenPause();
			Assert.Null(Find("SB_GamePausedPopup(Clone)"));
			Assert.NotNull(Find(Gate + "step1"));
			Assert.Null(Find(Gate + "step2"));
			Assert.Equal("Ask a grown-up", TextAt(Gate + "text/title"));
			Run("press " + Gate + "step1/step1_tick_btn");
			Assert.Null(Find(Gate + "step1"));
			Assert.Equal("?", TextAt(Question + "answer"));
			Assert.Equal("7", TextAt(Gate + "step2/numbers/number_7_btn/label"));
			Run("press " + Gate + "close_btn", "frames 2");
			Assert.Null(Find("MelmeVioGatingPopup(Clone)"));

			// Reopening skips step1, so the warning appears once. The popup's data is the scene
			// the pause popup asked for.
			Run("press SB_GamePausedPopup(Clone)/panel/parentsarea_btn", "frames 2");
			Assert.Null(Find(Gate + "step1"));
			Assert.Equal("ShopScene_Menu", UnityEngine.Object.FindObjectOfType<SB_BaseScene>().CurrentPopup.vo.data);
			Enter(Answer());
			Run("frames 10");
			Assert.True(Logged("Flurry: logEvent ExampleGame_gatingSuccess"));
			Assert.Null(Find("MelmeVioGatingPopup(Clone)"));
			// A right answer logs gatingSuccess, closes the gate and tries to load ShopScene_Menu,
			// which the player does not have.
			Assert.True(Logged("no such scene 'ShopScene_Menu'"));

			// Opened directly, the gate also skips step1 and goes straight to the question.
			OpenGate("ParentsArea");
			Assert.Null(Find(Gate + "step1"));
			Assert.Equal("Grown-ups: please answer this question to open the parents' area.", TextAt(Gate + "step2/text/body"));
			Enter(Answer());
			Run("frames 10");
			Assert.Equal("ParentsArea", Application.loadedLevelName);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void GateClosesAfterThreeWrongAnswers()
		{
			PlayThenPause();
			Run("press " + Gate + "step1/step1_tick_btn");
			// Answer() + 1 is always wrong. After the first two tries the message shows and the
			// answer resets to "?"; typing a digit hides the message, and delete clears that digit
			// so the next Enter starts empty.
			for (int i = 1; i <= 3; i++)
			{
				Assert.Null(Find(Gate + "step2/try_again"));
				Enter(Answer() + 1);
				if (i < 3)
				{
					Assert.Equal("That is not right. Please try again.", TextAt(Gate + "step2/try_again"));
					Assert.Equal("?", TextAt(Question + "answer"));
					Digits("1");
					Assert.Null(Find(Gate + "step2/try_again"));
					Run("press " + Gate + "step2/delete_btn");
				}
			}
			// The third wrong answer closes the gate without success and the paused popup comes
			// back.
			Run("frames 2");
			Assert.Null(Find("MelmeVioGatingPopup(Clone)"));
			Assert.NotNull(Find("SB_GamePausedPopup(Clone)"));
			Assert.False(Logged("gatingSuccess"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void GateTakesTwoDigitsAndIgnoresAnEmptyAnswer()
		{
			Player.Start("MoreInfo");
			OpenGate("ParentsArea");
			// Layer 2 is Unity's Ignore Raycast layer. The scene's button sits on it while the
			// gate is open and returns to 0 once the gate closes.
			Assert.Equal(2, Find("SB_MoreInfoScene/terms_btn").layer);
			string num1 = TextAt(Question + "num1");
			// Ticking an empty answer neither warns nor changes the question.
			Run("press " + Gate + "step2/tick_btn");
			Assert.Null(Find(Gate + "step2/try_again"));
			Assert.Equal(num1, TextAt(Question + "num1"));

			// Answers hold at most two digits: after "123" only "12" shows.
			Digits("123");
			Assert.Equal("12", TextAt(Question + "answer"));
			Run("press " + Gate + "step2/delete_btn");
			Assert.Equal("1", TextAt(Question + "answer"));
			Run("press " + Gate + "step2/delete_btn", "press " + Gate + "step2/delete_btn");
			Assert.Equal("?", TextAt(Question + "answer"));
			Run("press " + Gate + "step2/tick_btn");
			Assert.Null(Find(Gate + "step2/try_again"));

			int[] asked = new int[2];
			// Twelve fresh questions are drawn. Division uses b of 3 or 4 with a quotient of 3, 4
			// or 6, for example 24 / 4. Multiplication uses operands from 3 to 5. Exactly one
			// operator is shown, and both kinds must turn up.
			for (int i = 0; i < 12; i++)
			{
				Run("press " + Gate + "close_btn");
				OpenGate("ParentsArea");
				int a = int.Parse(TextAt(Question + "num1")), b = int.Parse(TextAt(Question + "num2"));
				bool divide = Find(Question + "operator/divide") != null;
				Assert.NotEqual(divide, Find(Question + "operator/multiply") != null);
				Assert.True(divide ? a % b == 0 && b >= 3 && b <= 4 && new[] { 3, 4, 6 }.Contains(a / b) : a >= 3 && a <= 5 && b >= 3 && b <= 5);
				asked[divide ? 0 : 1]++;
			}
			Assert.True(asked[0] > 0 && asked[1] > 0);
			Run("press " + Gate + "close_btn", "frames 2");
			Assert.Equal(0, Find("SB_MoreInfoScene/terms_btn").layer);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void ParentsSwitchesAreKept()
		{
			Player.Start("ParentsArea");
			Assert.Equal("Parents' area", TextAt("SB_ParentsAreaScene/text/title"));
			Assert.Equal("Sound", TextAt(Home + "sound_control/label"));
			Assert.NotNull(Find(Home + "sound_control/Toggle/On/Sprite"));
			Assert.NotNull(Find(Home + "share_control/Toggle/On/Sprite"));

			// As the asserts show, the presses at y 324 act on sound and those at y 224 on
			// sharing; x 562 switches them off and x 462 back on.
			Run("down 562 324", "up 562 324", "down 562 224", "up 562 224");
			Assert.True(SB_SoundManager.instance.muted);
			Assert.Equal(0, PlayerPrefs.GetInt("SharingEnabled"));
			// Reloading the scene shows the switches from the saved settings.
			Run("load ParentsArea", "frames 2");
			Assert.NotNull(Find(Home + "sound_control/Toggle/Off/Sprite"));
			Assert.NotNull(Find(Home + "share_control/Toggle/Off/Sprite"));
			Assert.Null(Find(Home + "share_control/Toggle/On/Sprite"));

			Run("down 462 324", "up 462 324", "down 462 224", "up 462 224");
			Assert.False(SB_SoundManager.instance.muted);
			Assert.Equal(1, PlayerPrefs.GetInt("SharingEnabled"));
			Assert.True(Logged("ParentsArea_ButtonPressed {shareEnabled=True, ButtonName=share_control}"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void ParentsPagesGoBackHomeThenToThePreviousSceneAndRateOpensTheStore()
		{
			Player.Start("MoreInfo");
			Run("load ParentsArea", "frames 2");
			// The store link depends on SB_Globals.PLATFORM_ID.
			Run("press " + Home + "rate_app_btn");
			Assert.True(Logged("Application.OpenURL: https://play.example.com/store/apps/details?id=com.example.colouring"));
			try
			{
				SB_Globals.PLATFORM_ID = SB_BuildPlatforms.Amazon;
				Run("press " + Home + "rate_app_btn");
				Assert.True(Logged("Application.OpenURL: amzn://apps/android?p=com.example.colouring"));
			}
			finally
			{
				// Puts the platform back even if an assert fails, so the rest of the test runs
				// with GooglePlay.
				SB_Globals.PLATFORM_ID = SB_BuildPlatforms.GooglePlay;
			}

			Run("press " + Home + "more_info_btn");
			Assert.Null(Find(Home));
			Assert.NotNull(Find(Info + "permissions_btn"));
			Assert.Equal("Privacy policy", TextAt(Info + "privacy_btn/label"));
			// The first back leaves the info page for the home page within ParentsArea; the second
			// goes back to the scene that opened the parents' area.
			Run("press SB_UIControls/ui_back_btn");
			Assert.NotNull(Find(Home));
			Assert.Equal("ParentsArea", Application.loadedLevelName);
			Run("press SB_UIControls/ui_back_btn", "frames 10");
			Assert.Equal("MoreInfo", Application.loadedLevelName);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void WebPageShowsTheOfflinePageOpensExitLinksAndClosesBack()
		{
			// With no network, each page loads its bundled offline HTML file named after the
			// button.
			Application.internetReachability = NetworkReachability.NotReachable;
			Player.Start("MoreInfo");
			foreach (string page in new[] { "terms", "privacy", "contact", "disclaimer" })
			{
				Run("press SB_MoreInfoScene/" + page + "_btn", "frames 10");
				Assert.Equal("WebViewGeneric", Application.loadedLevelName);
				Assert.Equal("file:///android_asset/offline/" + page + ".html", PageUrl());
				Assert.True(Logged("UniWebView: loaded file:///android_asset/offline/" + page + ".html"));
				if (page == "terms")
				{
					// The exitlink's url parameter is URL-decoded and passed to
					// Application.OpenURL.
					Run("web uniwebview://exitlink?url=https%3A%2F%2Fwww.example.com%2Fapps%3Fid%3D3");
					Assert.True(Logged("Application.OpenURL: https://www.example.com/apps?id=3"));
				}
				Run("web uniwebview://close", "frames 10");
				Assert.Equal("MoreInfo", Application.loadedLevelName);
			}
			Run("press SB_UIControls/ui_back_btn");
			Assert.True(Logged("endTimedEvent Webview_Terms_SceneStarted"));
			Assert.False(Logged("Webview_Terms_ButtonPressed"));

			Run("load ParentsArea", "frames 2", "press " + Home + "more_info_btn", "press " + Info + "permissions_btn", "frames 10");
			// The permissions button opens the offline disclaimer page, and Escape leaves the web
			// view for ParentsArea with the info page still showing.
			Assert.Equal("file:///android_asset/offline/disclaimer.html", PageUrl());
			Run("key Escape", "frames 10");
			Assert.Equal("ParentsArea", Application.loadedLevelName);
			Assert.NotNull(Find(Info + "terms_btn"));
			Run("press SB_UIControls/ui_back_btn");
			Assert.NotNull(Find(Home));

			// Online, the page is read from the link: one on this machine, where nothing answers.
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			ValnoNor.SB_Globals.CONFIG_XML.GetNode("config/links/link", "id", "parents_more_games").InnerText = "http://127.0.0.1:9/more-games?app=colouring";
			Run("load ParentsArea", "frames 2", "press " + Home + "more_games_btn", "frames 10");
			// Online, the configured link is loaded with pl=1 and loc=1 appended to its query.
			Assert.Equal("http://127.0.0.1:9/more-games?app=colouring&pl=1&loc=1", PageUrl());
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void WebViewCacheIsClearedOncePerDay()
		{
			Application.internetReachability = NetworkReachability.NotReachable;
			Player.Start("MoreInfo");
			string[] open = { "press SB_MoreInfoScene/terms_btn", "frames 10" }, close = { "web uniwebview://close", "frames 10" };
			Run(open);
			Assert.Equal(1, Count("UniWebView: cache cleaned"));
			// The first opening cleans the cache and stores an expiry date about a day ahead in
			// invariant-culture text.
			Assert.True(DateTime.Parse(PlayerPrefs.GetString("WebviewExpiryDate"), CultureInfo.InvariantCulture) > DateTime.Now.AddHours(23));
			Run(close);
			Run(open);
			// Reopening before that date does not clean again.
			Assert.Equal(1, Count("UniWebView: cache cleaned"));
			// An expiry one minute in the past makes the next opening clean both the cache and the
			// cookies.
			PlayerPrefs.SetString("WebviewExpiryDate", DateTime.Now.AddMinutes(-1).ToString(CultureInfo.InvariantCulture));
			Run(close);
			Run(open);
			Assert.Equal(2, Count("UniWebView: cache cleaned"));
			Assert.Equal(2, Count("UniWebView: cookies cleaned"));

			// A date written under another locale (day first) is read as due.
			PlayerPrefs.SetString("WebviewExpiryDate", "13.12.2026 23:49:40");
			// The page still opens even though the stored date cannot be read as an
			// invariant-culture date.
			Run(close);
			Run(open);
			Assert.Equal("WebViewGeneric", Application.loadedLevelName);
			Assert.Equal(3, Count("UniWebView: cache cleaned"));
		}

		[Fact]
		public void RedeemRefusesWrongCodesResetsAndUnlocksATestCodeOnce()
		{
			Player.Start("RedeemCode");
			Assert.Equal("Redeem a code", TextAt(Redeem + "text/title"));
			// No status message shows until a code is entered.
			Assert.Null(Status());
			EnterCode("AB1");
			Assert.Equal("Sorry, that code is not right.", Status());
			Assert.Null(Find(Redeem + "input_code/text_input"));
			// After a refusal the code input is hidden. The next key press clears the status and
			// starts new input, so Z, delete, Q leaves "Q".
			Run("press " + Redeem + "Keyboard/Z", "press " + Redeem + "Keyboard/delete", "press " + Redeem + "Keyboard/Q");
			Assert.Null(Status());
			Assert.Equal("Q", TextAt(Redeem + "input_code/text_input"));

			try
			{
				// PACK_CODES pairs a pack number with its code. The code is typed in capitals
				// here, and the match still unlocks pack 3.
				SB_Globals.PACK_CODES = new string[,] { { "3", "Pack7" } };
				// Clears the "Q" left from above before the code is typed.
				Run("press " + Redeem + "Keyboard/delete");
				EnterCode("PACK7");
				Assert.Equal("Thank you! Your pack is unlocked.", Status());
				Assert.True(SB_UserProfileManager.instance.PackIsUnlocked(3));
				Assert.True(Logged("Flurry: logEvent PackUnlocked_3"));
				// After an unlock the keyboard goes and the pack's unlock image shows.
				Assert.Null(Find(Redeem + "Keyboard"));
				Assert.Equal("unlock_image_3", Find(Redeem + "unlocked_content/image").GetComponent<tk2dSprite>().CurrentSprite.name);

				Run("load RedeemCode", "frames 2");
				// The unlock is kept in the profile, so after a reload the same code is refused
				// and the event is not logged again.
				EnterCode("PACK7");
				Assert.Equal("That code has already been used.", Status());
				Assert.Equal(1, Count("PackUnlocked_3"));
			}
			finally
			{
				// Restored in finally so a failing assert does not leave codes behind.
				SB_Globals.PACK_CODES = null;
			}
			Run("load RedeemCode", "frames 2");
			// RESET undoes every unlock, so pack 3 reads as locked again.
			EnterCode("RESET");
			Assert.Equal("Packs reset", Status());
			Assert.False(SB_UserProfileManager.instance.PackIsUnlocked(3));
			Assert.False(Logged("Exception"));
		}
	}
}
