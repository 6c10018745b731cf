/*
 * A scrollable menu tile that shows a colour, an optional title, a padlock and an image thumbnail.
 * Init can run before Start: it only stores the properties until Start has found the child
 * objects, and Start then reapplies them. LoadImage loads the thumbnail into an SB2DSprite under
 * Content. It reads from disk when the path exists and from the shop server otherwise.
 * OnSpriteLoaded saves server images to disk, copies the sprite into MaskedContentImage and hides
 * Content. UnloadImage frees those textures so a later LoadImage starts over.
 */
using UnityEngine;
using UnityEngine.UI;
using ValnoNor.SB2D;
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.Scenes;
using ValnoNor.Games.Colouring.Menus;
using ValnoNor.InAppPurchasing.Shop;
using System.IO;

namespace ValnoNor.Games.Colouring.Menus {
    [RequireComponent(typeof(Image))]
    [RequireComponent(typeof(LayoutElement))]
    public class ColouringMenuItem : SB_ScrollableMenuItem {

        private ColouringMenuItemProperties _props;

        public ColouringMenuItemProperties Props {
            get {
                return _props;
            }
        }

        private Color _colour;
        private Image _background;
        private Image _padlock;
        private Image _textBackground;
        private Text _titleText;
        /// <summary>
        /// Set at the end of Start; Init returns early until then.
        /// </summary>
        private bool _ready;
        /// <summary>
        /// Remembered lock state, so a ShowPadlock call made before Start is applied when Init
        /// runs.
        /// </summary>
        private bool _isLocked;
        private SB2DSprite _spr;
        /// <summary>
        /// Starts true and is cleared only when a local file is found; OnSpriteLoaded saves the
        /// sprite to disk while it is true.
        /// </summary>
        private bool _loadingImageFromServer = true;

        protected override void Start() {
            base.Start();

            _background = transform.GetComponent<Image>();
            _padlock = transform.Find("Padlock").GetComponent<Image>();
            _textBackground = transform.Find("TextBackground").GetComponent<Image>();
            _titleText = transform.Find("Text/Title").GetComponent<Text>();
            _ready = true;
            if (_props != null) {
                Init(_props);
            }
        }

        public void Init(ColouringMenuItemProperties props) {
            _props = props;
            if (!_ready)
                return;
            id = _props.id;
            data = _props.data;
            
            SetColour(_props.colour);
            SetText(_props.title);
            // title defaults to an empty string in the properties, so an untitled tile hides both
            // the text and its backdrop.
            if (_props.title.Length > 0) {
                SetTextVisible(true);
            }
            else{
                SetTextVisible(false);
            }
            imgPath = _props.imgPath;

            ShowPadlock(_isLocked);
        }

        public void SetColour(Color colour) {
            _colour = colour;
            _background.color = colour;
            _textBackground.color = colour;
        }

        public void SetText(string txt) {
            _titleText.text = txt;
        }

        public string GetText() {
            if (_titleText!=null) {
                return _titleText.text;
            }

            return string.Empty;
        }

        public void SetTextVisible(bool val) {
            _titleText.gameObject.SetActive(val);
            _textBackground.gameObject.SetActive(val);
        }

        public void ShowPadlock(bool val) {
            _isLocked = val;
            if (_padlock != null) {
                _padlock.gameObject.SetActive(_isLocked);
            }
        }

        public override void LoadImage() {
            string path = imgPath;

            if (_spr==null) {
                // Created once and reused; UnloadImage sets it back to null so the next call
                // builds a new one.
                _spr = SB2DSpriteMaker.CreateScaledSprite(transform.Find("Content").gameObject, "SB2DSprite", OnSpriteLoaded);
            }
            transform.Find("Content").gameObject.SetActive(true);

            if (SB_IAPManager.instance.ShopConfig==null) {
                Debug.LogError("ERROR!! - SB_IAPManager.instance.ShopConfig is null!!!");
            }

            string url = string.Empty;
            string hqPath = path;
            // imgPath is tested as a local file: a saved preview loads from disk, while a relative
            // shop path such as "pack/pack.png" fails the test and is turned into a server URL.
            bool fileOK = File.Exists(hqPath);
            if (fileOK) {
                _loadingImageFromServer = false;
                url = hqPath;
                _spr.LoadReadableImageFromDisk(url);
            }
            else {
                // URL layout: shop assets root, locale, shop image folder, platform, then the
                // relative path.
                url = SB_Globals.SHOP_ASSETS_PATH + SB_Globals.LOCALE_STRING + "/" + SB_IAPManager.instance.ShopConfig.ShopImagePath + "/" + tk2dSystem.CurrentPlatform + "/" + path;
                _spr.LoadReadableImage(url);
            }

            GameObject sprGo = _spr.gameObject;

            sprGo.transform.parent = transform.Find("Content").gameObject.transform;
            SpriteRenderer spr = sprGo.GetComponent<SpriteRenderer>();
            spr.sortingOrder = 0;


            transform.Find("Content").gameObject.transform.localScale = new Vector2(1,1);
        }

        private void OnSpriteLoaded(SB2DSprite spr) {
            if (_loadingImageFromServer) {
                string localPath = SB_Globals.SHOP_ASSETS_PATH + SB_Globals.LOCALE_STRING + "/" + SB_IAPManager.instance.ShopConfig.ShopImagePath + "/" + tk2dSystem.CurrentPlatform;
                // Strips the prefix built in LoadImage and then the file name, leaving the folder
                // part; if AssetFileName holds the URL for "pack/pack.png", the result is "/pack".
                string imagePath = spr.AssetFileName.Substring(localPath.Length);
                imagePath = imagePath.Replace("/"+spr.GetFileName(), string.Empty);
                SB_ShopUtils.SaveSpriteToDisk(spr, imagePath);
            }

            Sprite contentSpr = spr.GetComponent<SpriteRenderer>().sprite;

            Image img = transform.Find("MaskedContentImage").GetComponent<Image>();
            img.sprite = contentSpr;

            // Content only serves as a loading surface; once its sprite is copied into the masked
            // image, it is hidden.
            transform.Find("Content").gameObject.SetActive(false);

            ImageLoaded();
        }

        public override void UnloadImage() {
            Image img = transform.Find("MaskedContentImage").GetComponent<Image>();
            // Textures are Unity objects freed by Destroy, so they are destroyed before the
            // references are dropped.
            Destroy(img.material.mainTexture);
            img.sprite = null;

            // Expects LoadImage to have run first, since _spr is read here.
            SpriteRenderer sr = _spr.GetComponent<SpriteRenderer>();
            sr.sprite = null;
            Destroy(_spr.renderer.material.mainTexture);
            Destroy(_spr.gameObject);
            _spr = null;
            ImageIsLoaded = false;
        }

        protected override void OnDestroy() {
            _background = null;
            _padlock = null;
            _textBackground = null;
            _titleText = null;
            _spr = null;

            base.OnDestroy();
        }
    }
}
