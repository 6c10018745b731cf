/*
 * Lists the user's saved drawings as tiles. SetupMenu walks the drawing content folders and counts
 * those whose ID still has drawing directories. For each counted folder it requests the matching
 * pack asset. Each callback adds one tile per directory, using that drawing's preview as the
 * image. Once every requested asset has arrived, the callback starts the thumbnail coroutine. The
 * empty-menu message appears when nothing is counted or when the last tile is removed.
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
    public class ColouringMenuMyCreationsScene : ColouringMenuBase {
        private int _numCreations;
        private int _packAssetCount;

        protected override void Awake() {
            base.Awake();
            BottomMenu.SELECTED_BTN = "ui_creations_btn";
        }

        protected override void Start() {
            base.Start();
            SetupMenu();
        }

        protected override void Init() {
            Text titleTxt = transform.Find("title/label").GetComponent<Text>();
            string title = SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/my_creations/text", "title", "id");
            titleTxt.text = SB_Utils.SanitizeString(title);
        }

        private void SetupMenu() {
            string[] drawingFolders = DrawingManager.instance.DrawingsContentFolders;
            _numCreations = 0;

            int numUserDrawings = DrawingManager.instance.GetNumberOfUserDrawings();

            for (int j = 0; j < drawingFolders.Length; j++) {
                string creationFolder = drawingFolders[j];
                // Backslashes become forward slashes before the ID is taken from the path.
                creationFolder = creationFolder.Replace("\\", "/");

                string creationID = DrawingManager.instance.GetDrawingID(creationFolder);

                DirectoryInfo[] dirs = DrawingManager.instance.GetDrawingDirectoriesByID(creationID);
                if (dirs!=null && dirs.Length>0) {
                    _numCreations++;
                    // Only counted folders send a request, which keeps the callback total
                    // comparable with _numCreations.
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

            DirectoryInfo[] dirs = DrawingManager.instance.GetDrawingDirectoriesByID(packAsset.id);
            if (dirs!=null && dirs.Length>0) {
                // Several saved drawings of the same template each get a tile, told apart by
                // creationId and creationFolder.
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

                    CreateMenuItem(props, false);
                }

            }

            // start loading images...
            if (_packAssetCount==_numCreations)
                StartCoroutine(WaitThenLoadMenuThumbs());
        }

        protected override void HandleOnMenuItemRemoved(int numItems) {
            base.HandleOnMenuItemRemoved(numItems);

            // Zero remaining items means the last drawing was removed, so the same message as an
            // empty start is shown.
            if (numItems==0) {
                ShowEmptyMenuMessage();
            }
        }

        private void ShowEmptyMenuMessage() {
            string txt = SB_Utils.SanitizeString(SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/my_creations/text", "empty", "id"));
            ShowMessage(txt);
        }

        private void OnDestroy() {
            base.OnDestroy();
        }
    }
}
