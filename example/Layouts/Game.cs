// The game framework's scenes and popups: the example game (ExampleGame: btn_skip, btn_next, btn_done and the
// PlacementTarget "target"), its finished scene (ExampleGameFinished: Panel/StickerHolder, menu_btn, nextgame_btn),
// the Help scene (prev_btn, next_btn, pages in help_holder), the difficulty select (SB_DifficultySelect(Clone)/level1_btn
// .. level3_btn; levels 2 and 3 carry a padlock, "lock"), and the pause, quit, help and profile-delete popups, which
// come up as SB_GamePausedPopup(Clone), SB_GameQuitPopup(Clone), SB_HelpPopup(Clone) and SB_ConfirmProfileDeletePopup(Clone)
// with their buttons in "panel". The padlock's Animator gets a controller in place of its animation asset: Unlock
// calls PlayUnlockAnim, then Unlocked ends with UnlockAnimComplete.
using System;
using UnityEngine;
using ValnoNor.Games.Common;
using ValnoNor.Games.Common.Engines.Placement;
using ValnoNor.Popups;
using ValnoNor.Scenes;
using ValnoNor.Utils;

namespace Example.Layouts
{
	public static class Game
	{
		public static void Register()
		{
			Layout.Scene("ExampleGame", () =>
			{
				GameObject game = Layout.Go("ExampleGame", null, typeof(ExampleGame));
				game.Button("btn_skip", 440f, -320f);
				game.Button("btn_next", 440f, -220f);
				game.Button("btn_done", 340f, -320f);
				GameObject target = game.Child("target", typeof(tk2dSprite)).Box(200f, 200f);
				target.GetComponent<tk2dSprite>().SetSprite("example_target");
				target.Add<PlacementTarget>();
			});

			Layout.Scene("ExampleGameFinished", () =>
			{
				GameObject scene = Layout.Go("ExampleGameFinished", null, typeof(ExampleGameFinished));
				GameObject holder = scene.Child("Panel").Child("StickerHolder", typeof(Animator)).At(0f, 100f);
				holder.Child("star", typeof(tk2dSprite));
				holder.Child("sticker", typeof(tk2dSprite));
				scene.Button("btn_skip", 440f, -320f);
				scene.Button("menu_btn", -150f, -250f);
				scene.Button("nextgame_btn", 150f, -250f);
			});

			Layout.Scene("Help", () =>
			{
				GameObject help = Layout.Go("Help", null, typeof(SB_HelpScene));
				help.Child("text").Label("title").At(0f, 330f).Add<SB_TextField>();
				help.Child("bugbies", typeof(tk2dSprite)).At(-400f, -300f);
				help.Child("help_holder");
				help.Button("prev_btn", -440f, 0f);
				help.Button("next_btn", 440f, 0f);
			});

			Layout.Prefab("Prefabs/SB_GamePausedPopup_Prefab", () =>
			{
				GameObject panel = Layout.Popup("SB_GamePausedPopup", typeof(MelmeVioGamePausedPopup));
				string[] names = { "music_btn", "parentsarea_btn", "howtoplay_btn", "menu_btn", "continue_btn" };
				for (int i = 0; i < names.Length; i++) panel.Button(names[i], 0f, 200f - 100f * i, 300f, 80f).Label("label");
				panel.transform.Find("music_btn").gameObject.Child("Sprite", typeof(tk2dSprite)).At(-120f, 0f);
				return panel.transform.parent.gameObject;
			});

			Layout.Prefab("Prefabs/SB_GameQuitPopup_Prefab", () =>
			{
				GameObject panel = Layout.Popup("SB_GameQuitPopup", typeof(SB_GameQuitPopup));
				panel.Button("ok_btn", -100f, -100f, 160f, 80f);
				panel.Button("cancel_btn", 100f, -100f, 160f, 80f);
				return panel.transform.parent.gameObject;
			});

			Layout.Prefab("Prefabs/SB_ConfirmProfileDeletePopup_Prefab", () =>
			{
				GameObject panel = Layout.Popup("SB_ConfirmProfileDeletePopup", typeof(SB_ConfirmProfileDeletePopup));
				GameObject profile = panel.Child("profile").At(0f, 20f);
				profile.Child("custom_pic", typeof(MeshRenderer));
				profile.Child("pic", typeof(tk2dSprite));
				profile.Label("name").At(0f, -80f).Add<SB_TextField>();
				panel.Button("ok_btn", -100f, -180f, 160f, 80f);
				panel.Button("cancel_btn", 100f, -180f, 160f, 80f);
				return panel.transform.parent.gameObject;
			});

			Layout.Prefab("Prefabs/SB_HelpPopup_Prefab", () => HelpPopup("SB_HelpPopup", typeof(ColouringHelp)));
			Layout.Prefab("Prefabs/SB_GenericSwipeHelp_Prefab", () => HelpPopup("SB_GenericSwipeHelp", typeof(GenericSwipeHelp)));

			Layout.Prefab(ExampleGame.DIFFICULTY_SELECT, () =>
			{
				GameObject select = Layout.Go("SB_DifficultySelect", null, typeof(DifficultySelect)).At(0f, 0f, -1f);
				for (int level = 1; level <= 3; level++)
				{
					GameObject btn = select.Button("level" + level + "_btn", -300f + 300f * (level - 1), 0f, 200f, 200f);
					if (level == 1) continue;
					GameObject padlock = btn.Child("lock", typeof(DifficultySelectPadlock)).At(0f, 0f, -0.1f);
					padlock.Add<Animator>(a => a.runtimeAnimatorController = new RuntimeAnimatorController("Idle")
						.State("Idle").State("Unlock", "PlayUnlockAnim", "Unlocked").State("Unlocked", "UnlockAnimComplete"));
					padlock.Child("padlock", typeof(tk2dSprite), typeof(tk2dSpriteAnimator));
				}
				return select;
			});
		}

		// A help popup: its backdrop (hidden when the Help scene hosts it), close button and one page of copy.
		static GameObject HelpPopup(string name, Type script)
		{
			GameObject panel = Layout.Popup(name, script);
			panel.transform.parent.gameObject.Child("bg_trans_60pc", typeof(SpriteRenderer)).At(0f, 0f, 1f);
			panel.Button("close_btn", 420f, 300f);
			GameObject page = panel.Child("Page1");
			page.Label("Title").At(0f, 200f);
			page.Label("Text1").At(0f, 60f);
			page.Label("Text2").At(0f, -60f);
			return panel.transform.parent.gameObject;
		}
	}
}
