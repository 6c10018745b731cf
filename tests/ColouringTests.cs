/*
 * Base class and tests for ColouringGame's flood fill, colour picker, undo, saving and reopening.
 * Taps are given in picture pixels and the fill texture's pixels are read back. The constructor
 * unpacks the default pack into Data. Open starts or reloads the game with a config built from
 * key, value pairs, and Leave exits through the back button so that a creation folder is written
 * or removed. Creations finds those folders and Creation builds the ColouringGameData that Open
 * passes back in to resume one.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Colouring;
using ValnoNor.Data;
using ValnoNor.Games.Colouring;
using Xunit;

namespace Tests
{
	/// <summary>
	/// ColouringGame started directly on the default pack's doctors_01 (installed as MainApp does it): a 400x300
	/// page with a frame, a rectangle, a circle and a cross, shown in the layout's 640x480 frame centred at (0, 40).
	/// </summary>
	public abstract class ColouringTest : PlayerTest
	{
		/// <summary>
		/// Red and Yellow equal the recent bar's first two default colours, E2001A and FFD700, so
		/// tapping recent swatch 0 or 1 gives these fills.
		/// </summary>
		protected static readonly Color32 White = new Color32(255, 255, 255, 255), Red = new Color32(0xE2, 0, 0x1A, 255),
			Yellow = new Color32(0xFF, 0xD7, 0, 255);
		/// <summary>
		/// The picture's size in pixels, used by both Tap and Fill. A test with its own art must
		/// set it before it taps.
		/// </summary>
		protected int Width = 400, Height = 300;
		/// <summary>
		/// Once set, later calls reload the scene instead of starting the player again.
		/// </summary>
		bool _started;

		protected ColouringTest()
		{
			// The game reads doctors_01 from this unpacked copy, which one test overwrites with
			// its own art.
			ZipUtil.Unzip(Path.Combine(Application.dataPath, "assets/Packs/default_pack/default_pack_2x.zip"), Data);
		}

		/// <summary>Starts (or loads again) ColouringGame with the scene config given as key, value pairs.</summary>
		protected void Open(params object[] config)
		{
			// With no arguments kv stays null, so the scene gets no config. Arguments must come as
			// key, value pairs.
			KeyValueObject kv = null;
			if (config.Length > 0) kv = new KeyValueObject();
			for (int i = 0; i < config.Length; i += 2) kv.SetKeyValue((string)config[i], config[i + 1]);
			SB_BaseScene.SCENE_CONFIG_OBJECT = kv;
			if (_started) Run("load ColouringGame");
			else Example.Player.Start("ColouringGame");
			_started = true;
			Run("frames 5");
		}

		protected void TapWorld(float x, float y)
		{
			// Invariant formatting keeps a dot as the decimal separator in any culture, so the
			// command carries two plain numbers.
			string at = FormattableString.Invariant($"{x + Screen.width / 2f} {y + Screen.height / 2f}");
			Run("down " + at, "up " + at, "frames 2");
		}

		/// <summary>A tap on the picture's pixel (x from the left, y from the top).</summary>
		protected void Tap(int x, int y)
		{
			// Pixels are scaled to the 640-wide frame and aimed at the pixel's centre. For the 400
			// x 300 page k = 1.6, so (106, 150) maps to x = (106.5 - 200) * 1.6 = -149.6 and y =
			// 40 + (149.5 - 150) * 1.6 = 39.2.
			float k = 640f / Width;
			TapWorld((x + 0.5f - Width / 2f) * k, 40f + (Height / 2f - 0.5f - y) * k);
		}

		/// <summary>A tap on the recent colours bar's n-th swatch (60 wide, from the bar's left edge at x -300).</summary>
		protected void TapRecent(int n) { TapWorld(-270f + 60f * n, -250f); }

		protected void Press(string path) { Run("press " + path, "frames 2"); }

		protected Color32 Fill(int x, int y)
		{
			// Texture rows count from the bottom, so the top-based y is flipped. On a 300-high
			// page, y 150 reads row 149.
			return Find("ColouringArea/Fill").GetComponent<LoadedTexture>().GetTexture().GetPixel(x, Height - 1 - y);
		}

		protected ColourHistory History { get { return Find("ColouringController").GetComponent<ColouringController>().ColourHistory; } }

		protected RecentColours Recent { get { return Find("RecentColours").GetComponent<RecentColours>(); } }

		/// <summary>ui_back_btn: after the loader's pause the creation is saved, or deleted when nothing was coloured.</summary>
		protected void Leave() { Run("press ui_back_btn", "frames 10"); }

		/// <summary>
		/// Each creation is a subfolder of the page's folder. Before any save there is no folder,
		/// and an empty list is returned.
		/// </summary>
		protected string[] Creations()
		{
			string folder = DrawingManager.instance.DrawingsRootFolder + "/doctors_01";
			return Directory.Exists(folder) ? Directory.GetDirectories(folder) : new string[0];
		}

		protected ColouringGameData Creation(string folder)
		{
			// CreationID is taken as the folder's own name.
			return new ColouringGameData { CreationFolder = folder, CreationID = Path.GetFileName(folder), ImageID = "doctors_01", ImageFileName = "default_pack/doctors_01.png" };
		}
	}

	public class ColouringTests : ColouringTest
	{
		[Fact]
		public void TapFillsInsideTheLinesThenTheCreationSavesAndReopens()
		{
			Open();
			// Recent swatch 1 is FFD700. The fill reaches (34, 43) in the same region, while (200,
			// 20) and (290, 100) lie past lines and stay White.
			TapRecent(1);
			Tap(106, 150);
			Assert.Equal(Yellow, Fill(106, 150));
			Assert.Equal(Yellow, Fill(34, 43));
			Assert.Equal(White, Fill(200, 20));
			Assert.Equal(White, Fill(290, 100));
			TapRecent(0);
			Tap(290, 228);
			Assert.Equal(Red, Fill(290, 228));
			// With the picker on, the tap at (106, 150) takes Yellow instead of filling, and the
			// tap at (290, 100) fills with it. Picking also moves FFD700 back to the front, ahead
			// of E2001A.
			Press("ColouringBottomMenu/Game/picker_btn");
			Tap(106, 150);
			Tap(290, 100);
			Assert.Equal(Yellow, Fill(290, 100));
			Assert.Equal(Red, Fill(290, 228));
			string colours = Recent.ToXMLString();
			Assert.StartsWith("<colours>FFD700,E2001A,", colours);

			Leave();
			string folder = Assert.Single(Creations());
			Assert.Equal(new[] { "doctors_01.png", "doctors_01_fill.png", "doctors_01_sharing.jpg", "drawing.xml" },
				Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f, StringComparer.Ordinal));
			string xml = File.ReadAllText(folder + "/drawing.xml");
			Assert.Contains(colours, xml);
			Assert.Contains("<history>", xml);
			Texture2D preview = new Texture2D(1, 1);
			// GetPixel counts from the bottom, so (106, 149) is the pixel Fill(106, 150) reads.
			// (31, 149) is expected black, a line pixel in the saved picture.
			preview.LoadImage(File.ReadAllBytes(folder + "/doctors_01.png"));
			Assert.Equal(Yellow, (Color32)preview.GetPixel(106, 149));
			Assert.Equal(new Color32(0, 0, 0, 255), (Color32)preview.GetPixel(31, 149));

			Open("colouringGameData", Creation(folder));
			Assert.Equal(Yellow, Fill(106, 150));
			Assert.Equal(Yellow, Fill(290, 100));
			Assert.Equal(Red, Fill(290, 228));
			Assert.Equal(White, Fill(200, 20));
			Assert.Equal(colours, Recent.ToXMLString());
			// The picker's tap only read a colour, so the three entries are the three fills.
			Assert.Equal(3, History.History.Count);

			// resetDrawing reopens the same creation with a white page and an empty history.
			Open("colouringGameData", Creation(folder), "resetDrawing", "true");
			Assert.Equal(White, Fill(106, 150));
			Assert.Equal(White, Fill(290, 228));
			Assert.Empty(History.History);
			Assert.False(Logged("Exception"));
		}

		/// <summary>Line art of its own: a 40x30 page cut in two by a line from its top edge to its bottom edge.</summary>
		[Fact]
		public void FillStopsAtTheLinesAndThePicturesEdge()
		{
			// Both the tap mapping and Fill's row flip use these values, so they change before
			// Open and any Tap.
			Width = 40;
			Height = 30;
			Texture2D art = new Texture2D(40, 30, TextureFormat.ARGB32, false);
			Color32[] pixels = new Color32[40 * 30];
			// Columns 19 and 20 of every row are opaque black and all other pixels are
			// transparent, giving a two-pixel line from the top edge to the bottom.
			for (int i = 0; i < pixels.Length; i++) pixels[i] = i % 40 == 19 || i % 40 == 20 ? new Color32(0, 0, 0, 255) : new Color32(0, 0, 0, 0);
			art.SetPixels32(pixels);
			File.WriteAllBytes(Data + "/assets/default_pack/doctors_01.png", art.EncodeToPNG());
			Open();
			TapRecent(0);

			// The fill covers columns 0 to 18 on the top, middle and bottom rows and stops at the
			// line, leaving the right half White.
			Tap(5, 15);
			foreach (int y in new[] { 0, 15, 29 })
			{
				Assert.Equal(Red, Fill(0, y));
				Assert.Equal(Red, Fill(18, y));
				Assert.Equal(White, Fill(19, y));
				Assert.Equal(White, Fill(21, y));
				Assert.Equal(White, Fill(39, y));
			}
			// A tap on the line itself at (20, 15) colours nothing and adds no history entry.
			Tap(20, 15);
			Assert.Equal(White, Fill(21, 15));
			Assert.Single(History.History);
			Press("ColouringBottomMenu/Game/undo_btn");
			Assert.Equal(White, Fill(0, 0));
			Assert.Empty(History.History);
		}

		[Fact]
		public void UndoWorksAfterReopening()
		{
			Open();
			TapRecent(0);
			Tap(106, 150);
			TapRecent(1);
			Tap(290, 100);
			Leave();
			// Leaving saved exactly one creation, so index 0 is it, and both fills come back in
			// its history.
			Open("colouringGameData", Creation(Creations()[0]));
			Assert.Equal(2, History.History.Count);

			// Undos come off newest first. The third press, with the history already empty, must
			// log no exception.
			Press("ColouringBottomMenu/Game/undo_btn");
			Assert.Equal(White, Fill(290, 100));
			Assert.Equal(Red, Fill(106, 150));
			Press("ColouringBottomMenu/Game/undo_btn");
			Assert.Equal(White, Fill(106, 150));
			Press("ColouringBottomMenu/Game/undo_btn");
			Assert.Empty(History.History);
			Assert.False(Logged("Exception"));
		}

		[Fact]
		public void LeavingWithNothingColouredDeletesTheCreation()
		{
			Open();
			// (31, 150) is a line pixel, so nothing is coloured and leaving deletes the creation.
			Tap(31, 150);
			Leave();
			Assert.Empty(Creations());

			Open();
			Tap(106, 150);
			Leave();
			string folder = Assert.Single(Creations());
			// An empty stray folder named 0 sits beside the real creation. SanitizeFolders returns
			// only the real one and leaves only it on disk.
			Directory.CreateDirectory(Path.GetDirectoryName(folder) + "/0");
			Assert.Equal(new[] { folder }, DrawingManager.instance.SanitizeFolders().ToArray());
			Assert.Equal(new[] { folder }, Creations());
			// Reopening with resetDrawing and leaving at once counts as nothing coloured, so this
			// creation is deleted as well.
			Open("colouringGameData", Creation(folder), "resetDrawing", "true");
			Leave();
			Assert.Empty(Creations());
		}
	}
}
