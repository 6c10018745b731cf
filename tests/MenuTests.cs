/*
 * Drives the colouring app's menu scenes after a MainApp start. Tiles are tapped at their world
 * positions, and the checks cover which scene loads and what scene config is left for the
 * colouring game. Open loads a menu and collects its ColouringMenuItem tiles. Creation writes a
 * creation folder the way the game leaves one, so the creations and inspiration menus have entries
 * to list. Opened and Config read SB_BaseScene.SCENE_CONFIG_OBJECT, which the menus fill before
 * loading ColouringGame.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using ValnoNor.Base;
using ValnoNor.Colouring;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.SB2D;
using Xunit;

namespace Tests
{
	/// <summary>The packs, pages, my creations and inspiration menus, from a fresh start that installs the default pack.</summary>
	public class MenuTests : PlayerTest
	{
		public MenuTests()
		{
			Example.Player.Start("MainApp");
			Run("frames 10");
		}

		/// <summary>Loads a menu and lets its tiles load their images.</summary>
		List<ColouringMenuItem> Open(string menu)
		{
			Run("load " + menu, "frames 20");
			// Only tiles under the scroll view's content are collected, in child order.
			return Find(menu + "/Canvas/Menu/Viewport/Content").GetComponentsInChildren<ColouringMenuItem>().ToList();
		}

		/// <summary>A tap at the tile's screen point (world = screen less the screen's centre).</summary>
		void Tap(Component c)
		{
			// Invariant culture keeps the decimal point a dot, so the command reads the same in
			// any locale.
			string at = string.Format(CultureInfo.InvariantCulture, "{0} {1}", c.transform.position.x + Screen.width / 2f, c.transform.position.y + Screen.height / 2f);
			Run("down " + at, "up " + at, "frames 10");
		}

		static bool Shown(ColouringMenuItem item)
		{
			// A tile counts as shown once its masked image has a sprite.
			return item.transform.Find("MaskedContentImage").GetComponent<Image>().sprite != null;
		}

		static string ImageFile(ColouringMenuItem item)
		{
			return item.GetComponentsInChildren<SB2DSprite>(true)[0].AssetFileName;
		}

		static ColouringGameData Opened()
		{
			return (ColouringGameData)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("colouringGameData");
		}

		static bool Config(string key)
		{
			return (bool)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(key);
		}

		/// <summary>A saved creation of the default pack's page, as the colouring game leaves it.</summary>
		string Creation(string creationId, string root = "drawings")
		{
			// Laid out as user1, then root, then page id, then creation id, holding the page's
			// picture and a drawing.xml.
			string folder = Data + "/user1/" + root + "/doctors_01/" + creationId;
			Directory.CreateDirectory(folder);
			File.Copy(Data + "/assets/default_pack/doctors_01.png", folder + "/doctors_01.png");
			File.WriteAllText(folder + "/drawing.xml", "<drawing/>");
			return folder;
		}

		[Fact]
		public void PacksListsTheDefaultAndShopPacksWithImagesDownloadedOnce()
		{
			List<ColouringMenuItem> packs = Open("ColouringMenuPacks");

			Assert.Equal(new[] { "default_pack", "animals_pack", "vehicles_pack" }, packs.Select(p => p.id));
			Assert.Equal(new[] { "Doctors", "Animals", "Vehicles" }, packs.Select(p => p.GetText()));
			Assert.All(packs, p => Assert.True(Shown(p)));
			Assert.True(File.Exists(Data + "/assets/animals_pack/animals_pack.png"));
			Assert.StartsWith("file://", ImageFile(packs[1]));

			packs = Open("ColouringMenuPacks");
			Assert.All(packs, p => Assert.True(Shown(p)));
			Assert.Equal(Data + "/assets/animals_pack/animals_pack.png", ImageFile(packs[1]));

			// The selected tab is released as any button is, and stays; another tab opens its menu.
			Run("press ColouringMenuPacks/BottomMenu/ui_packs_btn", "frames 10");
			Assert.True(Logged("ButtonName=ui_packs_btn"));
			Assert.Equal("ColouringMenuPacks", Application.loadedLevelName);
			Run("press ColouringMenuPacks/BottomMenu/ui_creations_btn", "frames 10");
			Assert.Equal("ColouringMenuMyCreations", Application.loadedLevelName);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void PagesListOpensAPageAndLocksShopPages()
		{
			// The default pack's only page opens freely. The animals pack's pages show padlocks,
			// and a tap on one logs ITEM IS LOCKED and stays on the pages menu.
			Tap(Open("ColouringMenuPacks")[0]);
			Run("frames 10");
			Assert.Equal("ColouringMenuDrawings", Application.loadedLevelName);
			List<ColouringMenuItem> pages = Find("ColouringMenuDrawings/Canvas/Menu/Viewport/Content").GetComponentsInChildren<ColouringMenuItem>().ToList();
			Assert.Equal("doctors_01", Assert.Single(pages).id);
			Assert.True(Shown(pages[0]));
			Assert.False(pages[0].transform.Find("Padlock").gameObject.activeSelf);

			Tap(pages[0]);
			Assert.Equal("doctors_01", Opened().ImageID);
			Assert.Equal("default_pack/doctors_01.png", Opened().ImageFileName);

			Tap(Open("ColouringMenuPacks")[1]);
			Run("frames 10");
			pages = Find("ColouringMenuDrawings/Canvas/Menu/Viewport/Content").GetComponentsInChildren<ColouringMenuItem>().ToList();
			Assert.Equal(new[] { "animals_pack_1", "animals_pack_2" }, pages.Select(p => p.id));
			Assert.All(pages, p => Assert.True(Shown(p) && p.transform.Find("Padlock").gameObject.activeSelf));
			Assert.True(File.Exists(Data + "/assets/animals_pack/animals_pack_1.png"));
			Tap(pages[0]);
			Assert.Equal("ColouringMenuDrawings", Application.loadedLevelName);
			Assert.True(Logged("ITEM IS LOCKED"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void CreationsContinueResetOrDuplicateTheTappedCreation()
		{
			string folder = Creation("111");
			// Each choice starts from a freshly loaded creations menu. Continue and reset keep
			// creation 111, and reset also sets resetDrawing. Duplicate gets a new id and sets
			// createDuplicateDrawing.
			foreach (string[] choice in new[] { new[] { "options/continue_btn" }, new[] { "options/reset_btn", "confirm/yes_btn" }, new[] { "options/duplicate_btn" } })
			{
				ColouringMenuItem item = Assert.Single(Open("ColouringMenuMyCreations"));
				Assert.True(Shown(item));
				Assert.Equal(folder + "/doctors_01.png", ImageFile(item));
				Tap(item);
				foreach (string btn in choice) Run("press SB_ContinueDrawingPopup(Clone)/panel/" + btn, "frames 10");
				bool duplicate = choice[0] == "options/duplicate_btn";
				Assert.Equal("ColouringGame", Application.loadedLevelName);
				Assert.Equal("doctors_01", Opened().ImageID);
				Assert.Equal(duplicate, Opened().CreationID != "111");
				Assert.Equal(choice[0] == "options/reset_btn", Config("resetDrawing"));
				Assert.Equal(duplicate, Config("createDuplicateDrawing"));
			}
			// Only the duplicate made a second folder.
			Assert.Equal(2, Directory.GetDirectories(Data + "/user1/drawings/doctors_01").Length);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void CreationsDeleteAfterYesUntilTheEmptyMessage()
		{
			string first = Creation("111"), second = Creation("222");
			Tap(Open("ColouringMenuMyCreations")[0]);
			// Delete asks first, and the folder stays until yes is pressed.
			Run("press SB_ContinueDrawingPopup(Clone)/panel/options/delete_btn");
			Assert.True(Directory.Exists(first));
			Run("press SB_ContinueDrawingPopup(Clone)/panel/confirm/yes_btn", "frames 5");
			Assert.False(Directory.Exists(first));
			ColouringMenuItem left = Assert.Single(Find("ColouringMenuMyCreations/Canvas/Menu/Viewport/Content").GetComponentsInChildren<ColouringMenuItem>());
			Assert.Equal("222", left.Props.creationId);
			Assert.Null(Find("ColouringMenuMyCreations/Canvas/Message"));

			Tap(left);
			Run("press SB_ContinueDrawingPopup(Clone)/panel/options/delete_btn", "press SB_ContinueDrawingPopup(Clone)/panel/confirm/yes_btn", "frames 5");
			Assert.False(Directory.Exists(second));
			Assert.StartsWith("You have not coloured", TextAt("ColouringMenuMyCreations/Canvas/Message"));
			// After the last deletion no config is left for the game.
			Assert.Null(SB_BaseScene.SCENE_CONFIG_OBJECT);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void InspirationListsItsPicturesAndOpensOneAsANewCreation()
		{
			Assert.Empty(Open("ColouringMenuInspiration"));
			Assert.Equal("There are no inspiration pictures yet.", TextAt("ColouringMenuInspiration/Canvas/Message"));

			// Opening the picture keeps its folder but gives it a new creation id, and it is
			// marked as an inspiration edit.
			string folder = Creation("555", "inspiration");
			ColouringMenuItem item = Assert.Single(Open("ColouringMenuInspiration"));
			Assert.True(Shown(item));
			Tap(item);
			Assert.Equal(folder, Opened().CreationFolder.Replace('\\', '/'));
			Assert.NotEqual("555", Opened().CreationID);
			Assert.Equal("doctors_01", Opened().ImageID);
			Assert.True(Config("isEditingInspirationImage"));
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void AtOneHundredCreationsANewPageShowsTheAlertAndNoDuplicateIsOffered()
		{
			// The limit counts creations across pages: the folders are under animals_pack_1, while
			// the page tapped is doctors_01. At 99 a new page still opens.
			for (int i = 0; i < 99; i++) Directory.CreateDirectory(Data + "/user1/drawings/animals_pack_1/" + i);
			TapPage();
			Assert.Equal("doctors_01", Opened().ImageID);

			// The 100th folder triggers the limit alert. Its only button returns to the pages menu
			// without a game config.
			Directory.CreateDirectory(Data + "/user1/drawings/animals_pack_1/99");
			TapPage();
			Assert.StartsWith("Too many pictures", TextAt("SB_AlertPopup(Clone)/panel/text/title"));
			Assert.False(Find("SB_AlertPopup(Clone)/panel/cancel_btn"));
			Assert.Null(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("colouringGameData"));
			Run("press SB_AlertPopup(Clone)/panel/ok_btn", "frames 10");
			Assert.False(Find("SB_AlertPopup(Clone)"));
			Assert.Equal("ColouringMenuDrawings", Application.loadedLevelName);

			// At the limit a saved creation of the page can still be continued, but duplicate is
			// not offered.
			Creation("111");
			TapPage();
			Assert.True(Find("SB_ContinueDrawingPopup(Clone)/panel/options/continue_btn"));
			Assert.False(Find("SB_ContinueDrawingPopup(Clone)/panel/options/duplicate_btn"));
			Assert.False(Logged("Exception"));
		}

		/// <summary>Taps the default pack, then its page.</summary>
		void TapPage()
		{
			Tap(Open("ColouringMenuPacks")[0]);
			Run("frames 10");
			Tap(Find("ColouringMenuDrawings/Canvas/Menu/Viewport/Content").GetComponentInChildren<ColouringMenuItem>());
		}
	}
}
