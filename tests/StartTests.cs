/*
 * Starts the player at its first scene or at a named one and checks the splash slides, installing
 * the default pack, the back button and its scene history, stacked popups, and the hex colour
 * helpers. Slide reads the splash animator's current state, and Click taps the middle of the
 * screen to move the slides on. The back button is hidden on the splash, so ShowBackButton shows
 * it before any back press. AlertPrefab registers popup prefabs built in code, before the player
 * starts.
 */
using System.Collections.Generic;
using System.IO;
using Example;
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.History;
using ValnoNor.Popups;
using ValnoNor.Scenes;
using ValnoNor.UI;
using ValnoNor.Utils;
using Xunit;

namespace Tests
{
	/// <summary>The start, and the rules the scene and popup framework carries.</summary>
	public class StartTests : PlayerTest
	{
		private static string Slide()
		{
			// Returns the first of the four slide state names the animator's layer 0 is in, or
			// null if none matches.
			AnimatorStateInfo info = Find("Splash").GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			foreach (string s in new[] { "Intro", "Slide1", "Slide2", "Slide3" })
				if (info.IsName(s)) return s;
			return null;
		}

		private void Click()
		{
			// 512, 384 is the centre of the screen the player uses.
			Run("down 512 384", "up 512 384");
		}

		private void ShowBackButton()
		{
			// The back button is not shown on the splash by default, so it is shown here and given
			// a frame to become active.
			SB_UIControls.instance.ShowButtons(new List<string> { "ui_back_btn" });
			Run("frames 1");
		}

		[Fact]
		public void StartLoadsSplashWhoseFourthClickAsksForTitle()
		{
			// Started with no scene name, the player begins at MainApp, which then loads Splash,
			// as both logged scene starts show.
			Assert.True(Player.Start());
			Run("frames 20");
			Assert.Equal("Splash", Application.loadedLevelName);
			Assert.True(MelmeVioColouringPackManager.instance.DefaultPackInstalled());
			Assert.Equal("colouring", SB_HelpScene.HELP_PREFABS[0, 0]);
			Assert.Equal("Prefabs/SB_GenericSwipeHelp_Prefab", SB_HelpScene.HELP_PREFABS[1, 1]);
			Assert.True(Logged("Flurry: logEvent MainApp_SceneStarted"));
			Assert.True(Logged("Flurry: logEvent Splash_SceneStarted"));
			Assert.Equal("Intro", Slide());

			Click();
			Assert.Equal("Slide1", Slide());
			Click();
			Assert.Equal("Slide2", Slide());
			Click();
			Assert.Equal("Slide3", Slide());
			Assert.False(Logged("'Title'"));
			// The fourth click asks for Title, a scene the player lacks, and the scene config
			// records "first" as true.
			Click();
			Run("frames 10");
			Assert.True(Logged("Player: no such scene 'Title'"));
			Assert.Equal(true, SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("first"));
			Assert.False(Logged("Exception"));
		}

		/// <summary>Off Android the default pack is read from the streaming assets folder.</summary>
		[Fact]
		public void DefaultPackInstallsFromStreamingAssetsOffAndroid()
		{
			ValnoNor.SB_Globals.CONFIG_XML.xml.ToString();	// config is read from src/ before the app folder moves
			// The default pack zip is copied into the app folder's StreamingAssets. dataPath is
			// then moved there and the platform set to iPhone, so the pack is installed from that
			// copy.
			string zip = "/Packs/default_pack/default_pack_2x.zip", app = Data + "/app";
			Directory.CreateDirectory(Path.GetDirectoryName(app + "/StreamingAssets" + zip));
			File.Copy(Application.dataPath + "/assets" + zip, app + "/StreamingAssets" + zip);
			Application.dataPath = app;
			Application.platform = RuntimePlatform.IPhonePlayer;
			Player.Start();
			Run("frames 20");
			Assert.True(MelmeVioColouringPackManager.instance.DefaultPackInstalled());
			Assert.Equal("Splash", Application.loadedLevelName);
		}

		[Fact]
		public void BackReturnsToThePreviousSceneWithoutAddingItTwice()
		{
			Player.Start();
			Run("frames 20");
			ShowBackButton();
			// Back from Splash reloads MainApp, so its scene start is logged a second time.
			Run("press SB_UIControls/ui_back_btn", "frames 12");
			Assert.True(Logged("Flurry: logEvent Splash_ButtonPressed {SceneName=Splash, ButtonName=ui_back_btn}"));
			Assert.Equal(2, EngineHost.Log.FindAll(l => l.StartsWith("Flurry: logEvent MainApp_SceneStarted")).Count);

			// MainApp, back on screen, moves on to Splash again: the history is MainApp, Splash.
			Run("frames 20");
			Assert.Equal("Splash", Application.loadedLevelName);
			Assert.Equal(2, SB_SceneHistory.instance.Length);
			Assert.Equal("MainApp", SB_SceneHistory.instance.GetPreviousItem(false));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void BackStaysWithoutAPreviousSceneOrWhenOverridden()
		{
			Player.Start("Splash");
			Run("frames 5");
			ShowBackButton();
			// With Splash as the only history entry, back has nowhere to go and the history stays
			// at one.
			Run("press SB_UIControls/ui_back_btn", "frames 10");
			Assert.Equal(1, SB_SceneHistory.instance.Length);

			// Adding the scene that is already last does nothing. Splash, Earlier, Splash counts
			// three, because only a repeat of the last entry is skipped.
			SB_SceneHistory.instance.AddScene("Splash");
			Assert.Equal(1, SB_SceneHistory.instance.Length);
			SB_SceneHistory.instance.AddScene("Earlier");
			SB_SceneHistory.instance.AddScene("Splash");
			// With back overridden, the press is still logged but the scene stays and the history
			// keeps its three entries.
			SB_UIControls.instance.OverrideBackButton(true);
			Run("press SB_UIControls/ui_back_btn", "frames 10");
			Assert.Equal(3, SB_SceneHistory.instance.Length);
			Assert.Equal(2, Count("Splash_ButtonPressed"));
			Assert.Equal(SB_BaseView.STATE_INTRO_COMPLETE, Find("Splash").GetComponent<SB_SplashScene>().State());
		}

		private static void AlertPrefab(string name)
		{
			// Builds a prefab at runtime: an SB_AlertPopup with ok and cancel buttons under its
			// panel.
			Layout.Prefab("Tests/" + name, () =>
			{
				GameObject popup = Layout.Go(name, null, typeof(SB_AlertPopup));
				GameObject panel = popup.Child("panel");
				panel.Button("ok_btn", -100f, -100f);
				panel.Button("cancel_btn", 100f, -100f);
				return popup;
			});
		}

		[Fact]
		public void StackedPopupsRestoreInputOnlyWhenTheLastCloses()
		{
			AlertPrefab("AlertA");
			AlertPrefab("AlertB");
			Player.Start("Splash");
			Run("frames 5");
			SB_SplashScene scene = Find("Splash").GetComponent<SB_SplashScene>();
			SB_Button back = SB_UIControls.instance.transform.Find("ui_back_btn").GetComponent<SB_Button>();

			scene.ShowPopup(SB_PopupTypes.ALERT_POPUP, new SB_AlertPopupVO(SB_PopupTypes.ALERT_POPUP, "Tests/AlertA", "A", "a"));
			Run("frames 2");
			scene.ShowPopup(SB_PopupTypes.ALERT_POPUP, new SB_AlertPopupVO(SB_PopupTypes.ALERT_POPUP, "Tests/AlertB", "B", "b"));
			Run("frames 2");
			// Two popups are open; the scene is paused and the back button is inactive.
			Assert.Equal(SB_BaseView.STATE_PAUSED, scene.State());
			Assert.False(back.isActive);

			Run("press AlertB(Clone)/panel/ok_btn", "frames 2");
			Assert.Null(Find("AlertB(Clone)"));
			// Closing the top popup makes the one below current, and input stays off.
			Assert.Equal("AlertA(Clone)", scene.CurrentPopup.name);
			Assert.Equal(SB_BaseView.STATE_PAUSED, scene.State());
			Assert.False(back.isActive);

			Run("press AlertA(Clone)/panel/cancel_btn", "frames 2");
			Assert.Null(Find("AlertA(Clone)"));
			Assert.Null(scene.CurrentPopup);
			// Only when the last popup closes does the scene return to intro complete and back
			// become active again.
			Assert.Equal(SB_BaseView.STATE_INTRO_COMPLETE, scene.State());
			Assert.True(back.isActive);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void ColourHexBothWays()
		{
			// A leading '#' is accepted. 80 in hex is 128, and an eighth and ninth digit pair, as
			// in 11223344, sets alpha.
			Assert.Equal((Color)new Color32(255, 128, 0, 255), "#FF8000".HexToColour());
			Assert.Equal((Color)new Color32(0x11, 0x22, 0x33, 0x44), SB_Utils.HexToColour("11223344"));
			// ColourToHex writes upper case and leaves out alpha when it is 255, but writes it
			// otherwise.
			Assert.Equal("FF8000", SB_Utils.ColourToHex("ff8000".HexToColour()));
			Assert.Equal("11223344", SB_Utils.ColourToHex(new Color32(0x11, 0x22, 0x33, 0x44)));
		}
	}
}
