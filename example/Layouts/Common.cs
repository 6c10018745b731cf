// What every scene shares: the overlay of ui buttons (SB_UIControls makes it from its prefab on first use and
// keeps it across scenes).
using UnityEngine;
using ValnoNor.UI;

namespace Example.Layouts
{
	public static class Common
	{
		public static void Register()
		{
			Layout.Prefab(SB_UIControls.PREFAB, () =>
			{
				GameObject ui = Layout.Go("SB_UIControls_Prefab", null, typeof(SB_UIControls)).At(0f, 0f, -5f);
				ui.Button("ui_back_btn", -440f, 320f);
				ui.Button("ui_menu_btn", -340f, 320f);
				ui.Button("ui_pause_btn", 440f, 320f);
				ui.Button("ui_parents_area_btn", 340f, 320f);
				ui.Button("ui_sound_btn", 240f, 320f).Child("Sprite", typeof(tk2dSprite));
				return ui;
			});
		}
	}
}
