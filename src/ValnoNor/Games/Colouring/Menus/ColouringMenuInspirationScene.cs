/*
 * Lists the bundled inspiration drawings as tiles and opens the colouring game in
 * inspiration-editing mode. SetupMenu walks the inspiration content folders and counts those whose
 * ID has matching directories. For each counted folder it requests one pack asset. Each callback
 * adds a tile per directory for that asset. Once the number of callbacks equals the count, the
 * callback starts the thumbnail coroutine. With nothing counted, a configured empty-menu message
 * is shown instead.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.IO;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.Controls;
using ValnoNor.Utils;
using ValnoNor.MelmeVio.Games.Colouring;

namespace ValnoNor.Games.Colouring.Menus {
    public class ColouringMenuInspirationScene : ColouringMenuBase {
        private int _numCreations;
        private int _packAssetCount;

        protected override void Awake() {
            base.Awake();
            BottomMenu.SELECTED_BTN = "ui_inspiration_btn";
        }

        protected override void Start() {
            base.Start();
            SetupMenu();
        }

        protected override void Init() {
            Text titleTxt = transform.Find("title/label").GetComponent<Text>();
            string title = SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/inspiration/text", "title", "id");
            titleTxt.text = SB_Utils.SanitizeString(title);
        }

        private void SetupMenu() {
            string[] sbDrawingFolders = DrawingManager.instance.InspirationsContentFolders;
            _numCreations = 0;

            for (int j = 0; j < sbDrawingFolders.Length; j++) {
                string creationFolder = sbDrawingFolders[j];
                // Backslashes become forward slashes before the ID is taken from the path.
                creationFolder = creationFolder.Replace("\\", "/");

                string creationID = DrawingManager.instance.GetDrawingID(creationFolder);

                DirectoryInfo[] dirs = DrawingManager.instance.GetInspirationDirectoriesByID(creationID);
                if (dirs!=null && dirs.Length>0) {
                    _numCreations++;
                    // Only folders that pass the directory check are counted and requested, so
                    // callbacks can reach _numCreations exactly.
                    MelmeVioColouringPackManager.instance.GetPackAsset(MelmeVioColouringAssetType.Colouring, creationID, OnPackAssetLoaded);
                }
            }

            if (_numCreations == 0) {
                ShowEmptyMenuMessage();
            }
        }

        private void OnPackAssetLoaded(List<MelmeVioPackAsset> packAssetList) {
            _packAssetCount++;

            
            // Only the first asset of the list is used; the list must not be empty.
            MelmeVioPackAsset packAsset = packAssetList[0];
            string imgPath = string.Empty;
            string creationID = string.Empty;
            string creationFolder = string.Empty;
            
            
            DirectoryInfo[] dirs = DrawingManager.instance.GetInspirationDirectoriesByID(packAsset.id);
            if (dirs!=null && dirs.Length>0) {
                // Every directory for the asset becomes its own tile with its own preview image.
                for (int i = 0; i < dirs.Length; i++) {
                    creationID = dirs[i].Name;
                    creationFolder = dirs[i].FullName;

                    //get preview thumb, will incorporate drawing if it exists
                    imgPath = DrawingManager.instance.GetPreviewImage(packAsset.id, creationFolder);

                    ColouringMenuItemProperties props = new ColouringMenuItemProperties();
                    props.creationId = creationID;
                    props.creationFolder = creationFolder;
                    props.id = packAsset.id;
                    props.colour = Color.white;
                    props.imgPath = imgPath;
                    props.data = packAsset;
                    props.itemUnlocked = true;
                    // The only property set here that the My Creations tiles leave at its default.
                    props.isSBDrawing = true;

                    CreateMenuItem(props, false);
                }

            }

            // start loading images...
            if (_packAssetCount == _numCreations)
                StartCoroutine(WaitThenLoadMenuThumbs());
        }

        protected override void LoadColouringGame(bool resetDrawing = false, bool createDuplicateDrawing = false) {
            // Set before the base call so the game load treats the selected tile as an inspiration
            // image.
            _isEditingInspirationImage = true;
            base.LoadColouringGame(resetDrawing, createDuplicateDrawing);
        }

        private void ShowEmptyMenuMessage() {
            string txt = SB_Utils.SanitizeString(SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/inspiration/text", "empty", "id"));
            ShowMessage(txt);
        }

        private void OnDestroy() {
            base.OnDestroy();
        }
    }
}
