/*
 * Drives ColouringGame's palette menu and recent colours bar with taps and drags given in world
 * coordinates, then reads the results from the menu, the bar's first item, the fill texture and
 * the colour history. Swatch turns a swatch number into a grid point. Swipe turns a horizontal
 * drag into down, move and up steps. Both turn world points into screen points by adding half the
 * screen size. Each test calls Open from ColouringTest first, and OpenMenu runs the frames the
 * menu needs before any tap inside it.
 */
using System.Collections;
using UnityEngine;
using ValnoNor.Colouring;
using ValnoNor.Games.Colouring;
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.UI.SwipeMenu;
using ValnoNor.Utils;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The palette menu (config's palettes, one page each: Rainbow, Pastels, Nature, People; swatches 45 apart from
	/// (-112.5, 130)) and the recent colours bar of ColouringGame.
	/// </summary>
	public class ColourMenuTests : ColouringTest
	{
		/// <summary>
		/// Looked up again on every read, so after a reload it finds the new scene's menu rather
		/// than one from an earlier scene.
		/// </summary>
		ColourMenu Menu { get { return Find("ColourMenu").GetComponent<ColourMenu>(); } }

		string Title { get { return TextAt("ColourMenu/SwipeMenu/title/label"); } }

		/// <summary>
		/// The bar's leftmost entry, which the tests expect to hold the newest colour.
		/// </summary>
		RecentColoursMenuItem FirstInBar { get { return (RecentColoursMenuItem)Find("RecentColours/Menu").GetComponent<SB_ScrollableMenu>().Items[0]; } }

		/// <summary>ColourMenuBtn, then the On state and SwipeMenu's half second of ignoring input after a pause.</summary>
		void OpenMenu() { Run("press ColourMenuBtn", "frames 20"); }

		/// <summary>
		/// Six swatches to a row, 45 apart each way. For example n = 3 gives (-112.5 + 135, 130) =
		/// (22.5, 130), and n = 7 falls in row 1, column 1, giving (-67.5, 85).
		/// </summary>
		void Swatch(int n) { TapWorld(-112.5f + 45f * (n % 6), 130f - 45f * (n / 6)); }

		/// <summary>A drag across the menu's middle row (world y 40) in four moves.</summary>
		void Swipe(float from, float to)
		{
			// Screen.width / 2 and Screen.height / 2 are integer divisions, so on an odd screen
			// size the point lands half a pixel off centre. The leading space lets y be appended
			// straight after the x value.
			string y = " " + (40 + Screen.height / 2);
			Run("down " + (from + Screen.width / 2) + y);
			// Moves go a quarter, a half, three quarters and all the way. From 150 to -250 they
			// reach 50, -50, -150 and -250 (plus half the screen width), so the last move matches
			// the release point.
			for (int i = 1; i <= 4; i++) Run("move " + (from + (to - from) * i / 4 + Screen.width / 2) + y);
			Run("up " + (to + Screen.width / 2) + y, "frames 10");
		}

		[Fact]
		public void SwatchTapSetsTheColourAndPutsItFirstInTheBar()
		{
			Open();
			OpenMenu();
			Assert.True(Menu.IsShowing);
			Assert.Equal("Rainbow", Title);
			// Swatch 3 of the first page is expected to give 95C11F. The menu closes, the colour
			// leads the bar and is selected, and the next tap on the picture fills with it at full
			// alpha.
			Swatch(3);
			Run("frames 5");
			Assert.False(Menu.IsShowing);
			Assert.Equal("95C11F", SB_Utils.ColourToHex(FirstInBar.Colour));
			Assert.True(FirstInBar.Selected);
			Tap(106, 150);
			Assert.Equal(new Color32(0x95, 0xC1, 0x1F, 255), Fill(106, 150));

			OpenMenu();
			// World (220, 40) is right of the swatch grid on the menu's middle row, and a tap
			// there turns to the next page.
			TapWorld(220f, 40f);
			Run("frames 10");
			Assert.Equal("Pastels", Title);
			// A 400-unit drag left moves one page on, and the matching drag right comes back, so
			// each swipe moves exactly one page.
			Swipe(150f, -250f);
			Assert.Equal("Nature", Title);
			Swipe(-150f, 250f);
			Assert.Equal("Pastels", Title);
			// A tap far left, outside the pages, closes the menu without picking, so the history
			// still holds only the one earlier fill.
			TapWorld(-450f, 200f);
			Run("frames 5");
			Assert.False(Menu.IsShowing);
			Assert.Single(History.History);

			// Away from the world's origin the pages still swipe and snap to the menu's centre.
			SwipeMenu swipe = Find("ColourMenu/SwipeMenu").GetComponent<SwipeMenu>();
			Menu.transform.position += new Vector3(100f, 0f, 0f);
			// Showing page 0 again gives the drag a known start. The expected (100, 40) is the 100
			// shift plus the middle row's y of 40.
			swipe.ResetToPage(0);
			OpenMenu();
			// Relative to the moved menu this is the same 150 to -250 drag as before, so it should
			// again land on Pastels.
			Swipe(250f, -150f);
			Assert.Equal("Pastels", Title);
			Assert.Equal(new Vector3(100f, 40f, 0f), swipe.CurrentPage.transform.position);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void RecentBarKeepsTenColoursNewestFirstAndComesBackInOrder()
		{
			Open();
			// A fresh game starts with six recent colours. Adding one already present moves it to
			// the front instead of adding a second copy.
			Assert.Equal("<colours>E2001A,FFD700,00A651,0066CC,000000,8B4513</colours>", Recent.ToXMLString());
			Assert.Equal("E2001A", SB_Utils.ColourToHex(FirstInBar.Colour));
			Recent.Add("0066CC".HexToColour());
			Assert.Equal("<colours>0066CC,E2001A,FFD700,00A651,000000,8B4513</colours>", Recent.ToXMLString());
			// Five new colours make eleven distinct ones, and the bar keeps ten, so the oldest,
			// 8B4513, drops off the end.
			foreach (string hex in new[] { "111111", "222222", "333333", "444444", "555555" }) Recent.Add(hex.HexToColour());
			Assert.Equal("<colours>555555,444444,333333,222222,111111,0066CC,E2001A,FFD700,00A651,000000</colours>", Recent.ToXMLString());
			Run("frames 2");
			// Swatch 7 counts from the front: 555555, 444444, 333333, 222222, 111111, 0066CC,
			// E2001A, then FFD700 at index 7. That lies at x = -270 + 420 = 150, and the fill
			// confirms Yellow.
			TapRecent(7);
			Tap(106, 150);
			Assert.Equal(Yellow, Fill(106, 150));

			// The loaded colours go ahead of the current ones rather than replacing them. The
			// resulting string is what reopening the saved creation must restore.
			Recent.FromXMLString("AAAAAA,BBBBBB,CCCCCC");
			string colours = Recent.ToXMLString();
			Assert.StartsWith("<colours>AAAAAA,BBBBBB,CCCCCC,555555,", colours);
			Leave();
			Open("colouringGameData", Creation(Creations()[0]));
			Assert.Equal(colours, Recent.ToXMLString());
		}

		[Fact]
		public void SwipeMenuPagesASetAndRebuildsItWhenAnItemIsDeleted()
		{
			Open();
			SwipeMenu menu = Find("ColourMenu/SwipeMenu").GetComponent<SwipeMenu>();
			Transform pages = menu.transform.Find("Pages"), pips = menu.transform.Find("Pips");
			Assert.Equal(4, pages.childCount);
			ArrayList items = new ArrayList();
			// 31 copies of the menu's template item, one more than a 6 x 5 page holds.
			for (int i = 0; i < 31; i++) items.Add(Object.Instantiate(menu.transform.Find("SwipeMenuItem").gameObject).GetComponent<SwipeMenuItem>());
			// 30 items fit on a page, so 31 items make one full page and one page of a single
			// item. Both are added after the four palette pages, at indexes 4 and 5, with one pip
			// each.
			menu.AddPageSet(items, new Vector2(6, 5), new Vector2(45, 45), 10);
			Run("frames 1");
			Assert.Equal(6, pages.childCount);
			Assert.Equal(6, pips.childCount);
			SwipeMenuPage full = pages.GetChild(4).GetComponent<SwipeMenuPage>(), rest = pages.GetChild(5).GetComponent<SwipeMenuPage>();
			Assert.Equal(30, full.NumItems());
			Assert.Equal(1, rest.NumItems());
			// The lone item sits where the full page's first item does, so every page lays out
			// from the same origin.
			Assert.True(rest.GetMenuItemAt(0).transform.localPosition == full.GetMenuItemAt(0).transform.localPosition);

			// Deleting one item leaves 30, which the set re-pages onto one page. Items move down
			// one place, so items[1] gets index 0 and items[30] becomes the 30th, while the set
			// keeps id 10.
			menu.DeleteItem((SwipeMenuItem)items[0]);
			Run("frames 1");
			Assert.Equal(5, pages.childCount);
			Assert.Equal(5, pips.childCount);
			SwipeMenuPage rebuilt = pages.GetChild(4).GetComponent<SwipeMenuPage>();
			Assert.Equal(10, rebuilt.pageSetID);
			Assert.Equal(30, rebuilt.NumItems());
			Assert.Same(items[1], rebuilt.GetMenuItemAt(0));
			Assert.Equal(0, rebuilt.GetMenuItemAt(0).index);
			Assert.Same(items[30], rebuilt.GetMenuItemAt(29));
			// Page 0 was showing throughout, so the current page and the title stay on Rainbow.
			Assert.Equal(0, menu.GetCurrentPageNumber());
			Assert.Equal("Rainbow", Title);

			// The only item on the set's last page goes while that page shows: the set's one page is left showing.
			menu.OnPageSetChanged = null;	// set 10 has no palette title
			SwipeMenuItem last = Object.Instantiate(menu.transform.Find("SwipeMenuItem").gameObject).GetComponent<SwipeMenuItem>();
			// Adding again under id 10 gives the set a second page, at index 5, holding one item.
			menu.AddPageSet(new ArrayList { last }, new Vector2(6, 5), new Vector2(45, 45), 10);
			menu.ResetToPage(5);
			// Its only item goes while page 5 shows. The menu falls back to page 4, the set's
			// remaining page, rather than keeping an index past the end.
			menu.DeleteItem(last);
			Run("frames 1");
			Assert.Equal(5, pages.childCount);
			Assert.Equal(4, menu.GetCurrentPageNumber());
		}
	}
}
