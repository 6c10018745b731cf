// The four colouring menus (packs, a pack's pages, my creations, inspiration) and their popups (continue drawing,
// alert). A menu's tiles are clones of the inactive Canvas/ScrollableMenuItem, laid out in a 4-column grid in
// Canvas/Menu/Viewport/Content (press the first with `press <Menu>/Canvas/Menu/Viewport/Content/ScrollableMenuItem(Clone)`,
// others by their screen point); the tab bar is BottomMenu, the popups come up as SB_ContinueDrawingPopup(Clone) and
// SB_AlertPopup(Clone).
using System;
using UnityEngine;
using UnityEngine.UI;
using ValnoNor.Games.Colouring;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.Popups;
using ValnoNor.UI.ScrollableMenu;

namespace Example.Layouts
{
	public static class Menus
	{
		/// <summary>
		/// Each call only stores a builder in EngineHost through Layout.Scene or Layout.Prefab;
		/// nothing is built until that scene is loaded or that prefab path is asked for.
		/// </summary>
		public static void Register()
		{
			// The four menu scenes share one layout; only the root object's name and its script
			// differ.
			Menu("ColouringMenuPacks", typeof(ColouringMenuPacksScene));
			Menu("ColouringMenuDrawings", typeof(ColouringMenuDrawingsScene));
			Menu("ColouringMenuMyCreations", typeof(ColouringMenuMyCreationsScene));
			Menu("ColouringMenuInspiration", typeof(ColouringMenuInspirationScene));

			Layout.Prefab("Prefabs/SB_ContinueDrawingPopup_Prefab", () =>
			{
				// Uses this file's Popup, not Layout.Popup: the root sits at z -2 instead of -8,
				// and the panel gets no SpriteRenderer.
				GameObject panel = Popup("SB_ContinueDrawingPopup", typeof(SB_ContinueDrawingPopup));
				GameObject options = panel.Child("options");
				string[] names = { "continue_btn", "reset_btn", "delete_btn", "duplicate_btn" };
				// Four 160-wide buttons at x = -270 + 180i, so -270, -90, 90 and 270, leaving 20
				// between them and centring the row on 0.
				for (int i = 0; i < names.Length; i++) options.Button(names[i], -270f + i * 180f, -40f, 160f, 80f).Label("label");
				GameObject confirm = panel.Child("confirm");
				confirm.Label("title").At(0f, 60f);
				confirm.Button("yes_btn", -100f, -60f, 160f, 80f).Label("label");
				confirm.Button("no_btn", 100f, -60f, 160f, 80f).Label("label");
				// Returns the popup's root, the panel's parent, so the whole tree is the template.
				return panel.transform.parent.gameObject;
			});

			Layout.Prefab("Prefabs/SB_AlertPopup_Prefab", () =>
			{
				GameObject panel = Popup("SB_AlertPopup", typeof(SB_AlertPopup));
				panel.Button("ok_btn", -100f, -100f, 160f, 80f).Label("label");
				panel.Button("cancel_btn", 100f, -100f, 160f, 80f).Label("label");
				return panel.transform.parent.gameObject;
			});
		}

		static void Menu(string scene, Type script)
		{
			Layout.Scene(scene, () =>
			{
				// The root is named after the scene.
				GameObject root = Layout.Go(scene, null, script);
				root.Child("title").At(0f, 330f).Label("label");
				GameObject canvas = root.Child("Canvas");

				GameObject menu = canvas.Child("Menu", typeof(RectTransform), typeof(ScrollRect), typeof(SB_ScrollableMenu)).At(0f, -10f);
				GameObject view = menu.Child("Viewport", typeof(RectTransform));
				// The 260 offset is half the viewport's 520 height set below.
				GameObject content = view.Child("Content", typeof(RectTransform)).At(0f, 260f);
				content.Add<GridLayoutGroup>(g =>
				{
					g.cellSize = new Vector2(200f, 200f);
					g.spacing = new Vector2(20f, 20f);
					// Four 200-wide cells with 20 spacing take 4·200 + 3·20 = 860, within the
					// content's 880 width.
					g.constraint = GridLayoutGroup.Constraint.FixedColumnCount;
					g.constraintCount = 4;
				});
				// Content height follows the row count. For example, 9 tiles make 3 rows: 3·200 +
				// 2·20 = 640, taller than the 520 viewport, so the list scrolls.
				content.Add<ContentSizeFitter>(f => f.verticalFit = ContentSizeFitter.FitMode.PreferredSize);
				((RectTransform)menu.transform).sizeDelta = ((RectTransform)view.transform).sizeDelta = new Vector2(900f, 520f);
				RectTransform contentRect = (RectTransform)content.transform;
				contentRect.sizeDelta = new Vector2(880f, 520f);
				contentRect.pivot = new Vector2(0.5f, 1f);
				ScrollRect scroll = menu.GetComponent<ScrollRect>();
				// Scrolls only vertically, along the grid's rows.
				scroll.horizontal = false;
				scroll.content = contentRect;
				scroll.viewport = (RectTransform)view.transform;

				canvas.Label("Message");
				// The tile template stays inactive, so it neither shows nor wakes. Its 200x200
				// size matches the grid's cell.
				GameObject item = canvas.Child("ScrollableMenuItem", typeof(RectTransform), typeof(Image), typeof(LayoutElement), typeof(ColouringMenuItem)).Inactive();
				((RectTransform)item.transform).sizeDelta = new Vector2(200f, 200f);
				// Puts the padlock near the tile's top-right corner, 70 in from the centre of a
				// 200-wide tile.
				item.Child("Padlock", typeof(Image)).At(70f, 70f);
				item.Child("TextBackground", typeof(Image)).At(0f, -80f);
				item.Child("Text").At(0f, -80f).Label("Title");
				item.Child("Content");
				item.Child("MaskedContentImage", typeof(Image));

				// The tab bar's three buttons are 200 apart, centred on x 0.
				GameObject bottom = root.Child("BottomMenu", typeof(BottomMenu)).At(0f, -335f);
				bottom.Button("ui_packs_btn", -200f, 0f, 160f, 60f);
				bottom.Button("ui_inspiration_btn", 0f, 0f, 160f, 60f);
				bottom.Button("ui_creations_btn", 200f, 0f, 160f, 60f);
			});
		}

		/// <summary>A popup's root (in front of the menu) with its script, and the panel with panel/text/title and body.</summary>
		static GameObject Popup(string name, Type script)
		{
			GameObject panel = Layout.Go(name, null, script).At(0f, 0f, -2f).Child("panel");
			GameObject text = panel.Child("text");
			text.Label("title").At(0f, 150f);
			text.Label("body").At(0f, 60f);
			return panel;
		}
	}
}
