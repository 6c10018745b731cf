/*
 * Shows the drawings of one pack as a menu of tiles. Start takes the item list, title and unlock
 * flag from the scene config when the packs menu passed one. Otherwise it falls back to the values
 * kept in GameConfig. SetupMenu then builds one tile per pack asset and starts the thumbnail
 * coroutine. A saved drawing for an asset replaces its template image with that drawing's preview,
 * and deleting a drawing rebuilds the whole menu from the same list.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.IO;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.InAppPurchasing.Shop;
using ValnoNor.Base;

namespace ValnoNor.Games.Colouring {
    public class ColouringMenuDrawingsScene : ColouringMenuBase {
        private ArrayList _menuItems;
        /// <summary>
        /// Defaults to true, so tiles stay unlocked unless the incoming config says otherwise; the
        /// packs scene passes false for shop packs and every tile then gets a padlock.
        /// </summary>
        private bool _menuItemsUnlocked = true;

        protected override void Awake() {
            base.Awake();
            BottomMenu.SELECTED_BTN = "ui_packs_btn";
        }

        private void Start() {
            base.Start();

            // check if there's extra info passed in... 
            _menuItems = GameConfig.DRAWING_MENU_ITEMS;
            // Without a config object, both the list and the title keep their current GameConfig
            // values.
            if (SB_BaseScene.SCENE_CONFIG_OBJECT != null) {
                if (SB_BaseScene.SCENE_CONFIG_OBJECT != null) {
                    if (SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_TITLE_KEY) != null) {
                        GameConfig.DRAWING_MENU_TITLE = (string)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_TITLE_KEY);
                    }
                }

                if (SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_KEY) != null) {
                    _menuItems = (ArrayList)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_KEY);
                    GameConfig.DRAWING_MENU_ITEMS = _menuItems; // need to update in case comaon asset request nedeed on delete/menu update
                }
                if (SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_UNLOCKED_KEY) != null) {
                    // The cast expects a boxed bool, which the packs scene stores from its tile's
                    // Props.itemUnlocked.
                    _menuItemsUnlocked = (bool)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue(MENU_ITEMS_UNLOCKED_KEY);
                }
            }

            SetupMenu(_menuItems);
        }

        protected override void Init() {
            Text titleTxt = transform.Find("title/label").GetComponent<Text>();
            titleTxt.text = SB_Utils.SanitizeString(GameConfig.DRAWING_MENU_TITLE);
        }

        private void SetupMenu(ArrayList menuItems) {
            string imgPath = string.Empty;

            for (int k = 0; k < menuItems.Count; k++) {
                // The items must be MelmeVioPackAsset objects; any other type throws on this cast.
                MelmeVioPackAsset packAsset = (MelmeVioPackAsset)menuItems[k];
                // Template image path, used when no saved drawing exists for this asset.
                imgPath = GetMenuItemImagePath(packAsset.assetName);

                string creationID = string.Empty;
                string creationFolder = string.Empty;
                DirectoryInfo[] dirs = DrawingManager.instance.GetDrawingDirectoriesByID(packAsset.id);

                // Only the first matching directory is used, giving one tile per asset; with no
                // directory, creationId and creationFolder stay empty.
                if (dirs!=null && dirs.Length>0) {
                    creationID = dirs[0].Name;
                    creationFolder = dirs[0].FullName;

                    //for the case when we're in Downloaded colouring seen, need to get can draw preview - code shared with CustomDrawings and Packs
                    string previewImg = DrawingManager.instance.GetPreviewImage(packAsset.id, creationFolder);
                    // An empty preview result keeps the template image path.
                    if (previewImg != string.Empty) {
                        imgPath = previewImg;
                    }
                }
                else {
                    warn("*** dirs is null! packAsset.id: "+packAsset.id);
                }

                ColouringMenuItemProperties props = new ColouringMenuItemProperties();
                props.creationId = creationID;
                props.creationFolder = creationFolder;
                props.id = packAsset.id;
                props.colour = Color.white;
                props.imgPath = imgPath;
                props.data = packAsset;
                props.itemUnlocked = _menuItemsUnlocked;

                ColouringMenuItem item = CreateMenuItem(props, false);
                // If the tile's Start has not run yet, ShowPadlock only records the state and Init
                // applies it later.
                item.ShowPadlock(!_menuItemsUnlocked);                
            }

            // start loading images...
            StartCoroutine(WaitThenLoadMenuThumbs());
        }

        protected override void DeleteSelectedDrawing() {
            DeleteDrawingFiles();

            // Rebuilding from _menuItems after the files are gone lets the affected tile fall back
            // to its template image.
            _menu.RemoveAllItems();
            SetupMenu(_menuItems);
        }

        protected override void OnDestroy() {
            _menuItems = null;
            base.OnDestroy();
        }
    }
}
