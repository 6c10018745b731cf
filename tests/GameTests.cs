/*
 * Exercises the shared game framework through ExampleGame: pause, help and quit popups, difficulty
 * select with locked levels, profile saving, the finished scene's score count-up and stickers, and
 * the help scene. StartGame starts the player on ExampleGame and returns its component after two
 * frames. Call and Field reach private members by walking up the base classes, so a test can set
 * _gameXML, run ParseGameXML and read _stickerIDs. Loads of TitleMenu are checked by counting its
 * logged "no such scene" message.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml;
using Example;
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.Games.Common.Engines.Placement;
using ValnoNor.Games.Common.VO;
using ValnoNor.Scenes;
using ValnoNor.Sound;
using ValnoNor.User;
using Xunit;

namespace Tests
{
	/// <summary>The game framework, through the player's example game.</summary>
	public class GameTests : PlayerTest
	{
		/// <summary>
		/// Popups are instantiated prefabs, hence the (Clone) in their object names.
		/// </summary>
		private const string DIFFICULTY = "SB_DifficultySelect(Clone)";
		private const string PAUSE = "SB_GamePausedPopup(Clone)/panel/";
		private const string HELP = "SB_HelpPopup(Clone)";
		private const string QUIT = "SB_GameQuitPopup(Clone)/panel/";
		private const string DELETE = "SB_ConfirmProfileDeletePopup(Clone)/panel/";
		private const string FINISHED = "ExampleGameFinished";

		private static ExampleGame StartGame()
		{
			Assert.True(Player.Start("ExampleGame"));
			Player.Frames(2);
			return Find("ExampleGame").GetComponent<ExampleGame>();
		}

		/// <summary>
		/// The current profile's first game entry, taken by these tests as ExampleGame's.
		/// </summary>
		private static GameDataVO GameData() { return SB_UserProfileManager.instance.CurrentProfile.gameData[0]; }

		private static string SpriteName(string path) { return Find(path).GetComponent<tk2dSprite>().CurrentSprite.name; }

		private static object Call(object target, string method)
		{
			// DeclaredOnly with NonPublic finds only private members declared on that exact class,
			// so each base class is tried in turn.
			for (Type t = target.GetType(); ; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (m == null) continue;
				// Rethrowing the inner exception lets Assert.Throws see the method's own
				// exception, such as the FormatException from "3,,7".
				try { return m.Invoke(target, null); }
				catch (TargetInvocationException e) { throw e.InnerException; }
			}
		}

		private static FieldInfo Field(object target, string name)
		{
			// Same base-class walk for fields. Returning the FieldInfo lets a test both read and
			// set the value.
			for (Type t = target.GetType(); ; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
				if (f != null) return f;
			}
		}

		[Fact]
		public void PausePopupPausesTogglesMusicShowsHelpAndLeaves_QuitPopupLeavesOnOk()
		{
			ExampleGame game = StartGame();
			// Pausing sets STATE_PAUSED. Continue removes the popup and returns to
			// STATE_INTRO_COMPLETE.
			Run("press SB_UIControls/ui_pause_btn");
			Assert.Equal(SB_BaseView.STATE_PAUSED, game.State());
			Assert.Equal("Paused", TextAt(PAUSE + "text/title"));
			Assert.Equal("ui_button_audio_on", SpriteName(PAUSE + "music_btn/Sprite"));
			// The music button mutes SB_SoundManager and swaps the sprite from on to off.
			Run("press " + PAUSE + "music_btn");
			Assert.True(SB_SoundManager.instance.muted);
			Assert.Equal("ui_button_audio_off", SpriteName(PAUSE + "music_btn/Sprite"));
			Run("press " + PAUSE + "continue_btn");
			Assert.Null(Find(PAUSE));
			Assert.Equal(SB_BaseView.STATE_INTRO_COMPLETE, game.State());

			// How to play swaps the pause popup for help. Closing help brings the pause popup
			// back, still paused.
			Run("press SB_UIControls/ui_pause_btn", "press " + PAUSE + "howtoplay_btn");
			Assert.Null(Find(PAUSE));
			Assert.Equal("How to colour", TextAt(HELP + "/panel/Page1/Title"));
			Run("press " + HELP + "/panel/close_btn");
			Assert.Null(Find(HELP));
			Assert.NotNull(Find(PAUSE));
			Assert.Equal(SB_BaseView.STATE_PAUSED, game.State());
			// Menu tries to load TitleMenu once, so the message count is 1.
			Run("press " + PAUSE + "menu_btn", "frames 10");
			Assert.Equal(1, Count("no such scene 'TitleMenu'"));

			Run("press SB_UIControls/ui_menu_btn");
			Assert.Equal("Are you sure?", TextAt(QUIT + "text/title"));
			// Cancel makes no attempt, so the count stays 1 and only OK raises it to 2.
			Run("press " + QUIT + "cancel_btn", "frames 10");
			Assert.Null(Find(QUIT));
			Assert.Equal(1, Count("no such scene 'TitleMenu'"));
			Run("press SB_UIControls/ui_menu_btn", "press " + QUIT + "ok_btn", "frames 10");
			Assert.Equal(2, Count("no such scene 'TitleMenu'"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void DifficultySelectOpensLevelsUpToOnePastSkill_GameOverUnlocksTheNextWithItsPadlock()
		{
			StartGame();
			// Before any skill is earned only level 1 is active. A press on locked level 2 is
			// refused and logged.
			Assert.True(Find(DIFFICULTY + "/level1_btn").GetComponent<SB_Button>().isActive);
			Assert.False(Find(DIFFICULTY + "/level2_btn").GetComponent<SB_Button>().isActive);
			Assert.NotNull(Find(DIFFICULTY + "/level2_btn/lock"));
			Run("press " + DIFFICULTY + "/level2_btn");
			Assert.True(Logged("cannot press '" + DIFFICULTY + "/level2_btn'"));
			Run("press " + DIFFICULTY + "/level1_btn");
			Assert.Null(Find(DIFFICULTY));
			// Finishing level 1 raises skillLevel to 1 and flags an unlock to show on the next
			// visit.
			Run("press ExampleGame/btn_done", "frames 10");
			Assert.Equal(1, GameData().skillLevel);
			Assert.True(GameData().unlockRequired);

			// Reloading clears the flag. Level 2 is active at once, but its lock shows until the
			// unlock clip has played and the lock is hidden within ten frames.
			Run("load ExampleGame");
			Assert.False(GameData().unlockRequired);
			Run("frames 1");
			GameObject padlock = Find(DIFFICULTY + "/level2_btn/lock");
			Assert.NotNull(padlock);
			Assert.True(Find(DIFFICULTY + "/level2_btn").GetComponent<SB_Button>().isActive);
			Run("frames 10");
			Assert.False(padlock.activeSelf);
			Assert.Equal("unlock", padlock.transform.Find("padlock").GetComponent<tk2dSpriteAnimator>().CurrentClip.name);
			Assert.NotNull(Find(DIFFICULTY + "/level3_btn/lock"));
			Assert.False(Find(DIFFICULTY + "/level3_btn").GetComponent<SB_Button>().isActive);
			// The level 2 button's press is logged under the name skilllevel_1.
			Run("press " + DIFFICULTY + "/level2_btn");
			Assert.True(Logged("ButtonName=skilllevel_1"));
		}

		[Fact]
		public void LeavingTheGameSavesPlaysTimeAndSkillInTheProfile()
		{
			StartGame();
			// The 45 frames played are what the 1 to 2 second range of totalSecsPlayed below
			// allows for.
			Run("press " + DIFFICULTY + "/level1_btn", "frames 45");
			string file = Path.Combine(Data, "user1", "profile.xml");
			// Nothing is written during play. The saved values are read through a new
			// SB_UserProfileManager rather than the running instance.
			Assert.False(File.Exists(file));
			Run("press ExampleGame/btn_done", "frames 10");
			Assert.Equal(FINISHED, Application.loadedLevelName);
			GameDataVO saved = new SB_UserProfileManager().CurrentProfile.gameData[0];
			Assert.Equal(1, saved.id);
			Assert.True(saved.hasBeenPlayed);
			Assert.Equal(1, saved.numberOfPlays);
			Assert.InRange(saved.totalSecsPlayed, 1, 2);
			Assert.Equal(1, saved.skillLevel);
		}

		[Fact]
		public void FinishedSceneCountsTheScoreUpOverTwoSecondsAndCollectsEachStickerOnce()
		{
			StartGame();
			Run("press " + DIFFICULTY + "/level1_btn");
			// Five target presses make the score 5.
			for (int i = 0; i < 5; i++) Run("press ExampleGame/target");
			Run("press ExampleGame/btn_done", "frames 8");
			ExampleGameFinished finished = Find(FINISHED).GetComponent<ExampleGameFinished>();
			// _scoreInt is the count-up value. After 30 frames it is partway (1 to 4), and after
			// 75 frames it has reached 5.
			FieldInfo score = Field(finished, "_scoreInt");
			// The first finish awards sticker 1, appended after the list's -1 entry.
			Assert.Equal("-1,1", SB_UserProfileManager.instance.CurrentProfile.collectedStickers);
			Assert.Equal("sticker_star", SpriteName(FINISHED + "/Panel/StickerHolder/sticker"));
			Run("frames 30");
			Assert.InRange((int)score.GetValue(finished), 1, 4);
			Run("frames 45");
			Assert.Equal(5, (int)score.GetValue(finished));

			// Next game starts the finished scene a second time here and awards sticker 2. Loading
			// the scene directly afterwards collects nothing new and shows no sticker holder.
			Run("press " + FINISHED + "/nextgame_btn", "frames 10");
			Assert.Equal(2, Count("Flurry: logEvent ExampleGameFinished_SceneStarted"));
			Assert.Equal("-1,1,2", SB_UserProfileManager.instance.CurrentProfile.collectedStickers);
			Assert.Equal("sticker_heart", SpriteName(FINISHED + "/Panel/StickerHolder/sticker"));
			Run("load " + FINISHED, "frames 2");
			Assert.Equal("-1,1,2", SB_UserProfileManager.instance.CurrentProfile.collectedStickers);
			Assert.Null(Find(FINISHED + "/Panel/StickerHolder"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void HelpScenePagesNextAndPreviousWithWrapAround()
		{
			Assert.True(Player.Start());
			Run("load Help", "frames 1");
			Assert.Equal("How to colour", TextAt("Help/text/title"));
			// Help placed inside the scene shows without the popup's dimming backdrop or close
			// button.
			Assert.NotNull(Find("Help/help_holder/SB_HelpPopup(Clone)/panel/Page1"));
			Assert.Null(Find("Help/help_holder/SB_HelpPopup(Clone)/bg_trans_60pc"));
			Assert.Null(Find("Help/help_holder/SB_HelpPopup(Clone)/panel/close_btn"));
			Run("press Help/next_btn");
			Assert.Equal("How to move around", TextAt("Help/text/title"));
			Assert.Equal("Swipe left or right to see more.", TextAt("Help/help_holder/SB_GenericSwipeHelp(Clone)/panel/Page1/Text1"));
			Assert.Null(Find("Help/help_holder/SB_HelpPopup(Clone)"));
			// There are two help pages, so next from the second wraps to the first and prev from
			// the first wraps to the second. The holder keeps a single popup at a time.
			Run("press Help/next_btn");
			Assert.Equal("How to colour", TextAt("Help/text/title"));
			Run("press Help/prev_btn");
			Assert.Equal("How to move around", TextAt("Help/text/title"));
			Assert.Equal(1, Find("Help/help_holder").transform.childCount);
		}

		[Fact]
		public void PlacementTargetRaisesOnPressOnlyWhileActive()
		{
			StartGame();
			PlacementTarget target = Find("ExampleGame/target").GetComponent<PlacementTarget>();
			int presses = 0;
			// OnPress is raised only while isActive is true. A press while inactive is logged
			// instead and leaves the count at 1.
			target.OnPress += (t, eventType) => presses++;
			Assert.Equal("example_target", target.Value);
			Run("press ExampleGame/target");
			Assert.Equal(1, presses);
			target.isActive = false;
			Run("press ExampleGame/target");
			Assert.Equal(1, presses);
			Assert.True(Logged("OnMouseDown target, isActive: False"));
			target.isActive = true;
			Run("press ExampleGame/target");
			Assert.Equal(2, presses);
		}

		[Fact]
		public void ProfileDeletePopupShowsTheNameAndAnswersOkOrCancel()
		{
			SB_ProfileVO profile = SB_UserProfileManager.instance.CurrentProfile;
			profile.name = "Ada";
			profile.avatarId = "avatar_cat";
			ExampleGame game = StartGame();
			List<string> answers = new List<string>();
			// The same popup type is shown once for each button. Each choice closes it and reports
			// optionOk or optionCancel without loading a scene.
			foreach (string button in new[] { "ok_btn", "cancel_btn" })
			{
				game.ShowPopup(SB_PopupTypes.CONFIRM_DELETE_PROFILE_POPUP);
				game.CurrentPopup.OnOptionChosen += (popup, option) => answers.Add(option);
				Run("frames 1");
				Assert.Equal("Ada", TextAt(DELETE + "profile/name"));
				Assert.Equal("avatar_cat", SpriteName(DELETE + "profile/pic"));
				// With an avatar id and no custom picture, no custom_pic object exists.
				Assert.Null(Find(DELETE + "profile/custom_pic"));
				Run("press " + DELETE + button);
				Assert.Null(Find(DELETE));
			}
			Assert.Equal(new[] { "optionOk", "optionCancel" }, answers);
			Assert.False(Logged("no such scene"));
		}

		[Fact]
		public void ParseGameXMLReadsTheStickerList_AnEmptyListAwardsNone()
		{
			ExampleGame game = StartGame();
			// The default game XML gives stickers 1, 2 and 3.
			Assert.Equal(new[] { 1, 2, 3 }, (int[])Field(game, "_stickerIDs").GetValue(game));
			XmlDocument doc = new XmlDocument();
			// Each call loads a one-element game XML with the given stickers attribute, stores it
			// in _gameXML, reruns ParseGameXML and returns the new _stickerIDs. The XmlDocument is
			// reused between calls.
			Func<string, int[]> parse = stickers =>
			{
				doc.LoadXml("<game id=\"2\" name=\"Other\" levelslocked=\"false\" stickers=\"" + stickers + "\"/>");
				Field(game, "_gameXML").SetValue(game, doc.DocumentElement);
				Call(game, "ParseGameXML");
				return (int[])Field(game, "_stickerIDs").GetValue(game);
			};
			Assert.Equal(new[] { 3, 7, 12 }, parse("3,7,12"));
			Assert.Equal(2, (int)Field(game, "_gameId").GetValue(game));
			// An empty entry inside the list throws FormatException, while an empty attribute
			// yields the single id 0.
			Assert.Throws<FormatException>(() => parse("3,,7"));
			Assert.Equal(new[] { 0 }, parse(""));

			Run("load " + FINISHED, "frames 1");
			ExampleGameFinished finished = Find(FINISHED).GetComponent<ExampleGameFinished>();
			// A list holding only 0 makes GetNextSticker return -1, so no sticker is awarded.
			Field(finished, "_stickerIDs").SetValue(finished, new[] { 0 });
			Assert.Equal(-1, (int)Call(finished, "GetNextSticker"));
		}

		[Fact]
		public void GetNextGameAtTheEndOfTheOrderReloadsTheGame()
		{
			StartGame();
			// At the end of the game order btn_next reloads ExampleGame, giving a second scene
			// start, a second play and the difficulty select again.
			Run("press " + DIFFICULTY + "/level1_btn", "press ExampleGame/btn_next", "frames 10");
			Assert.Equal(2, Count("Flurry: logEvent ExampleGame_SceneStarted"));
			Assert.Equal("ExampleGame", Application.loadedLevelName);
			Assert.Equal(2, GameData().numberOfPlays);
			Assert.NotNull(Find(DIFFICULTY));
			Assert.False(Logged("no such scene"));
		}
	}
}
