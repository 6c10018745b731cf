// The ColouringGame scene: the picture, its controller, the colour menu, the recent colours bar, the bottom bar
// and the end screen (its End subtree is built in ColouringGameEnd.cs).
// The picture's frame is 640x480 centred at (0, 40). ColourMenu's Animator gets a controller in place of its On/Off
// clips: each sends its animation event at its end, then idles. The swatch, page and pip templates stay active (the
// clones keep their state); the swatch template sits far off screen.
using UnityEngine;
using UnityEngine.UI;
using ValnoNor.Colouring;
using ValnoNor.Games.Colouring;
using ValnoNor.UI;
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.UI.SwipeMenu;

namespace Example.Layouts
{
	public static partial class ColouringGame
	{
		public static void Register()
		{
			Layout.Scene("ColouringGame", () =>
			{
				GameObject scene = Layout.Go("ColouringGame", null, typeof(ColouringScene));
				BuildPicture(scene.Child("Game"));
				BuildColourMenu(scene);
				BuildRecentColours(scene);
				GameObject bottom = scene.Child("ColouringBottomMenu", typeof(ColouringBottomMenu)).At(0f, -335f);
				GameObject game = bottom.Child("Game");
				game.Button("undo_btn", -300f);
				game.Button("picker_btn", -150f);
				game.Button("help_btn", 150f);
				game.Button("done_btn", 300f);
				GameObject end = bottom.Child("End");
				end.Button("save_btn", -150f);
				end.Button("creations_btn");
				end.Button("back_btn", 150f);
				BuildEnd(scene);
				scene.Button("ui_back_btn", -440f, 320f);
				scene.Button("ColourMenuBtn", 420f, -250f);
				scene.Child("Loader", typeof(SpriteRenderer)).At(0f, 0f, -8f);
			});
		}

		static partial void BuildEnd(GameObject scene);

		// ColouringBounds gives the frame by its position and scale (read once, then destroyed); Bounds is where taps count.
		static void BuildPicture(GameObject game)
		{
			SB_Bounds bounds = game.Child("Bounds").At(0f, 40f).Add<SB_Bounds>(b => b.size = new Vector2(640f, 480f));
			GameObject controller = game.Child("ColouringController");
			controller.Add<ColouringController>(c => c.Bounds = bounds);
			controller.Child("ColouringBounds").At(0f, 40f).Scaled(640f, 480f);
			GameObject area = controller.Child("ZoomArea").Child("DragableArea").Child("ColouringArea", typeof(ColouringArea));
			area.Child("Fill", typeof(SpriteRenderer), typeof(LoadedTexture));
			area.Child("Lines", typeof(SpriteRenderer), typeof(LoadedTexture));
		}

		// SwipeMenu sits at world x 0 and its page template at world (0, 0): AddPageSet lays the swatches out around the
		// origin, then moves the page to the menu's centre. Pages 6x5 swatches 45 apart; bounds are the menu's area.
		static void BuildColourMenu(GameObject scene)
		{
			GameObject menu = scene.Child("ColourMenu").At(0f, 40f, -2f);
			menu.Add<Animator>(a => a.runtimeAnimatorController = new RuntimeAnimatorController("IdleOff")
				.State("On", "AnimEvent_MenuOn", "IdleOn").State("IdleOn").State("Off", "AnimEvent_MenuOff", "IdleOff").State("IdleOff"));
			menu.Add<ColourMenu>();
			GameObject swipe = menu.Child("SwipeMenu");
			swipe.Add<SwipeMenu>(s => s.bounds = new Bounds(Vector3.zero, new Vector3(520f, 340f, 0f)));
			swipe.Child("title").At(0f, 150f).Label("label");
			swipe.Child("Pages");
			swipe.Child("Pips").At(0f, -110f);
			swipe.Child("SwipeMenuPage", typeof(SwipeMenuPage)).At(0f, -40f);
			GameObject pip = swipe.Child("SwipeMenuPip").At(0f, -110f);
			pip.Child("On", typeof(tk2dSprite));
			pip.Child("Off", typeof(tk2dSprite));
			GameObject swatch = swipe.Child("SwipeMenuItem", typeof(ColourMenuItem)).At(0f, 2000f).Box(40f, 40f);
			swatch.Child("Outline", typeof(SpriteRenderer));
			swatch.Child("Background", typeof(SpriteRenderer));
			swipe.Child("NextArrow").At(220f, 0f).Box(60f, 100f).Child("Colour", typeof(tk2dSprite));
			swipe.Child("PrevArrow").At(-220f, 0f).Box(60f, 100f).Child("Colour", typeof(tk2dSprite));
		}

		// A 600-wide bar holding ten 60x60 swatches in a row: Menu's content grows rightwards from the bar's left edge.
		static void BuildRecentColours(GameObject scene)
		{
			GameObject recent = scene.Child("RecentColours", typeof(RecentColours)).At(0f, -250f);
			GameObject bar = recent.Child("Menu", typeof(ScrollRect), typeof(SB_ScrollableMenu));
			((RectTransform)bar.transform).sizeDelta = new Vector2(600f, 70f);
			GameObject content = bar.Child("Content", typeof(HorizontalLayoutGroup));
			content.Add<ContentSizeFitter>(f => f.horizontalFit = ContentSizeFitter.FitMode.PreferredSize);
			RectTransform holder = (RectTransform)content.transform;
			holder.pivot = new Vector2(0f, 0.5f);
			holder.sizeDelta = new Vector2(0f, 70f);
			holder.anchoredPosition = new Vector2(-300f, 0f);
			ScrollRect scroll = bar.GetComponent<ScrollRect>();
			scroll.vertical = false;
			scroll.content = holder;
			recent.Child("Bounds").Add<SB_Bounds>(b => b.size = new Vector2(600f, 70f));
			recent.Child("shadow-left", typeof(SpriteRenderer));
			recent.Child("shadow-right", typeof(SpriteRenderer));
			GameObject item = recent.Child("ScrollableMenuItem", typeof(RecentColoursMenuItem)).Box(60f, 60f).Inactive();
			((RectTransform)item.transform).sizeDelta = new Vector2(60f, 60f);
			item.Child("On", typeof(Image));
			item.Child("Off", typeof(Image));
		}
	}
}
