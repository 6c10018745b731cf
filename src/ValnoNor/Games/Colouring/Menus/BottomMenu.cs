using UnityEngine;
using ValnoNor.Base;
using ValnoNor.Controls;

namespace ValnoNor.Games.Colouring.Menus {
    /// <summary>
    /// Tab bar at the foot of the colouring menus (at BottomMenu in each menu scene). The button
    /// named by SELECTED_BTN, which each menu sets in its Awake, shows selected; releasing a tab
    /// loads its menu through the scene's LoadScene, unless a popup is up or it is the menu shown.
    /// </summary>
    public class BottomMenu : MonoBehaviour {
        public static string SELECTED_BTN = string.Empty;

        private static readonly string[,] TABS = {
            {"ui_packs_btn", "ColouringMenuPacks"},
            {"ui_inspiration_btn", "ColouringMenuInspiration"},
            {"ui_creations_btn", "ColouringMenuMyCreations"}
        };

        private SB_BaseScene _scene;

        private void Start() {
            _scene = transform.parent.GetComponent<SB_BaseScene>();
            for (int i = 0; i < TABS.GetLength(0); i++) {
                SB_Button btn = transform.Find(TABS[i, 0]).GetComponent<SB_Button>();
                btn.Selected = btn.name == SELECTED_BTN;
                btn.OnRelease += OnTabReleased;
            }
        }

        private void OnTabReleased(SB_Button btn, string eventType) {
            if (_scene.CurrentPopup != null)
                return;

            for (int i = 0; i < TABS.GetLength(0); i++) {
                if (btn.name == TABS[i, 0] && TABS[i, 1] != Application.loadedLevelName) {
                    _scene.LoadScene(TABS[i, 1], null, true);
                }
            }
        }
    }
}
