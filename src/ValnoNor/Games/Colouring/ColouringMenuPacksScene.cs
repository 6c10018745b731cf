/*
 * Lists colouring packs as tiles and opens the drawings menu for the one released. Locally
 * available packs come first and are unlocked. Shop packs follow unless their ID is already local,
 * and they carry their shop item in data and no unlock flag. On release, a shop tile builds its
 * drawing list from the pack's image name and item count. A local tile asks the pack manager for
 * its asset list and continues in a callback. Both paths end in LoadDrawingsSubMenu, which hands
 * title, list and unlock flag to the ColouringMenuDrawings scene.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using ValnoNor.Controls;
using ValnoNor.Data;
using ValnoNor.History;
using ValnoNor.Utils;
using ValnoNor.InAppPurchasing.Shop;
using ValnoNor.InAppPurchasing.Local;
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.MelmeVio.Games.Colouring;

namespace ValnoNor.Games.Colouring {
    public class ColouringMenuPacksScene : ColouringMenuBase {
        private ArrayList _packContentToLoad = new ArrayList();
        private string _currentPackId = string.Empty;

        protected override void Awake() {
            base.Awake();
            BottomMenu.SELECTED_BTN = "ui_packs_btn";
        }

        protected override void Start() {
            base.Start();
            SetupMenu();
        }

        protected override void Init() {
            Text titleTxt = transform.Find("title/label").GetComponent<Text>();
            string title = SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/packs/text", "title", "id");
            titleTxt.text = SB_Utils.SanitizeString(title);
        }

        private void SetupMenu() {
            string packID = string.Empty;
            string imgPath = string.Empty;
            
            //handle custom packs created locally..
            ArrayList unlockedPackIDs = SB_LocalPackManager.instance.GetAllAvailablePackIDs();
            for (int i = 0; i < unlockedPackIDs.Count; i++) {
                packID = (string)unlockedPackIDs[i];

                _packContentToLoad.Add(packID);
                imgPath = GetMenuItemImagePath(packID + "/" + packID + ".png");
                
                //title needs to come from pack content file.. 
                MelmeVioColouringPackContents packContents = MelmeVioColouringPackManager.instance.GetPackContents(packID);
                Color colour = Color.blue;
                string title = packID + " (test)";

                // The pack's own colour and title are used only when scene history holds more than
                // one entry; otherwise the blue colour and the ID-based title stay.
                if (SB_SceneHistory.instance.Length>1) {
                    colour = packContents.Colour;
                    title = packContents.Title;
                }

                ColouringMenuItemProperties props = new ColouringMenuItemProperties();
                props.id = packID;
                props.colour = colour;
                props.title = title;
                props.imgPath = imgPath; 
                props.itemUnlocked = true;
                
                CreateMenuItem(props ,true);
            }

            // get shop packs.....
            for (int j = 0; j < SB_PackManager.instance.PackItemCount(); j++) {
                MelmeVioColouringPackItem pack = new MelmeVioColouringPackItem(SB_PackManager.instance.GetPackItemAtIndex(j).Xml);
                // ArrayList.Contains compares with Equals, so IDs match by string value.
                if (!unlockedPackIDs.Contains(pack.packID)) { // don't add any that are already there, from package manager

                    packID = pack.packID;
                    // Shop paths stay relative until downloaded; ColouringMenuItem.LoadImage turns a
                    // missing local file into a shop server URL.
                    imgPath = GetMenuItemImagePath(packID + "/" + packID + ".png");

                    ColouringMenuItemProperties props = new ColouringMenuItemProperties();
                    props.id = packID;
                    props.colour = pack.colour;
                    props.title = pack.title;
                    props.imgPath = imgPath; 
                    // Non-null data is how HandleOnMenuItemReleased tells a shop tile from a local
                    // one; itemUnlocked keeps its default false, so the pack's drawings open
                    // padlocked.
                    props.data = pack;

                    CreateMenuItem(props ,true);
                }
            }

            StartCoroutine(WaitThenLoadMenuThumbs());
        }

        protected override void HandleOnMenuItemReleased(SB_ScrollableMenuItem menuItem) {
            // Stored before the popup check so LoadDrawingsSubMenu, reached directly or through
            // the asset-list callback, reads this tile's title and unlock flag.
            _selectedMenuItem = (ColouringMenuItem)menuItem;

            if (_popupManager.PopupIsShowing)
                return;

            PlayButtonPressSound();

            if (menuItem.data != null) {
                // shop pack button
                MelmeVioColouringPackItem packItem = (MelmeVioColouringPackItem)menuItem.data;
                ArrayList contentPackItems = new ArrayList();

                // Items are numbered from 1: image "farm.png" with numItems 3 gives ids farm_1 to
                // farm_3 and asset names "<packID>/farm_1.png" onwards; numItems 0 opens an empty
                // menu. Replace changes every ".png" in the name.
                for (int j = 1; j <= packItem.numItems; j++) {
                    string imgName = packItem.image.Replace(".png", "_" + j + ".png");
                    contentPackItems.Add(new MelmeVioPackAsset { id = imgName.Replace(".png", string.Empty), assetName = packItem.packID + "/" + imgName });
                }
                LoadDrawingsSubMenu(contentPackItems);
            }
            else {
                // content pack button
                MelmeVioColouringPackManager.instance.GetPackAssetList(MelmeVioColouringAssetType.Colouring, OnPackAssetListLoaded, menuItem.id);
            }
        }

        private void OnPackAssetListLoaded(List<MelmeVioPackAsset> contentList) {
            ArrayList contentPackItems = new ArrayList();

            for (int i = 0; i < contentList.Count; i++) {
                MelmeVioPackAsset packAsset = contentList[i];
                contentPackItems.Add(packAsset);
            }

            LoadDrawingsSubMenu(contentPackItems);
        }

        private void LoadDrawingsSubMenu(ArrayList subMenuItems) {
            // pass the data to the next scene...
            KeyValueObject sceneConfig = new KeyValueObject();
            // Uses the text currently shown on the tile, which is empty if the tile has no title
            // text field yet.
            sceneConfig.SetKeyValue(MENU_ITEMS_TITLE_KEY, _selectedMenuItem.GetText());
            sceneConfig.SetKeyValue(MENU_ITEMS_KEY, subMenuItems);
            sceneConfig.SetKeyValue(MENU_ITEMS_UNLOCKED_KEY, _selectedMenuItem.Props.itemUnlocked);

            LoadScene("ColouringMenuDrawings", sceneConfig, true);
        }

        protected override void OnDestroy() {
            _packContentToLoad.Clear();
            _packContentToLoad = null;

            base.OnDestroy();
        }
    }
}
