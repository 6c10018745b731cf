/*
 * Shows an externally loaded or generated image on this object's SpriteRenderer, which must be
 * present and is hidden on Awake. A texture comes from CreateEmptyTexture (all white), LoadImage
 * (an asynchronous WWW load in a coroutine) or LoadBytes. The first two then build a sprite, show
 * the renderer, scale it for the tk2d platform, set loaded and report success through the stored
 * callback. LoadBytes only decodes and reports, leaving the sprite and loaded unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

// this class is used for externally loaded PNG files (files located in output folders)

namespace ValnoNor.Colouring
{
    public class LoadedTexture : MonoBehaviour
    {
        public float scaler = 1f;

        private Texture2D _texture;
        /// <summary>
        /// Kept so CreateSprite and the failure path can report through DoCallback; it is
        /// null-checked before each call.
        /// </summary>
        private Action<bool> _callback;
        private Sprite _sprite;

        public bool loaded;

        void Awake()
        {
            _sprite = GetComponent<SpriteRenderer>().sprite;
            GetComponent<SpriteRenderer>().enabled = false;
        }

        void Update()
        {
        }

        public void CreateEmptyTexture(int w, int h)
        {
            // A w by h ARGB32 texture without mipmaps, filled with white; e.g. 4 by 3 sets 12
            // pixels before the sprite is built.
            _texture = new Texture2D(w, h, TextureFormat.ARGB32, false);
            int totalSize = w * h;
            Color[] pixels = new Color[totalSize];
            for (int i = 0; i < totalSize; i++)
            {
                pixels[i] = Color.white;
            }

            _texture.wrapMode = TextureWrapMode.Clamp;
            _texture.SetPixels(pixels);
            _texture.Apply();

            CreateSprite();
        }


        public Texture2D GetTexture()
        {
            // Names the texture after its GameObject before handing it out; the fixed name remains
            // only if gameObject is null.
            _texture.name = "LoadedTexture";
            if (gameObject != null)
            {
                _texture.name = gameObject.name;
            }
                     
            return _texture;
        }

        /// <summary>
        /// Replaces the texture only; the displayed sprite is not rebuilt.
        /// </summary>
        public void SetTexture(Texture2D tex)
        {
            _texture = tex;
        }

        public void LoadImage(string filePath, Action<bool> callback, bool loadFromLocalFileSystem = true)
        {
            _callback = callback;
            if(loadFromLocalFileSystem) {
                filePath = "file://" + filePath;
            }
            StartCoroutine(DoLoadImage(filePath, callback));
        }

        public void LoadBytes(byte[] bytes, Action<bool> callback)
        {
            _callback = callback;
            _texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
            _texture.LoadImage(bytes);
            _texture.wrapMode = TextureWrapMode.Clamp;
            DoCallback(true);
        }

        IEnumerator DoLoadImage(string filePath, Action<bool> callback)
        {
            _callback = callback;

            WWW www = new WWW(filePath);

            yield return www;

            if (www.isDone)
            {
                // A load with no bytes counts as failure: the error is logged and the callback
                // gets false, with no sprite built.
                if (www.bytes.Length == 0)
                {
                    Debug.LogError("ERROR LOADING FILE " + www.error);
                    DoCallback(false);
                }
                else
                {
                    _callback = callback;
                    _texture = www.texture;
                    _texture.wrapMode = TextureWrapMode.Clamp;
                    CreateSprite();
                }
            }

            // Reached on both the success and failure paths, so the request is disposed once
            // either way.
            www.Dispose();
            www = null;
        }

        /// <summary>
        /// The sprite covers the whole texture with a centred pivot at 1 pixel per unit, then is
        /// scaled for denser tk2d platforms. "2x" gives 0.5 and "4x" gives 0.25, so a
        /// 1024-pixel-wide texture on "2x" spans 512 units; any other platform keeps 1.
        /// </summary>
        void CreateSprite()
        {
            Rect rect = new Rect(0, 0, _texture.width, _texture.height);
            _sprite = Sprite.Create(_texture, rect, new Vector2(0.5f, 0.5f), 1f, 0, SpriteMeshType.FullRect);
            GetComponent<SpriteRenderer>().sprite = _sprite;
            GetComponent<SpriteRenderer>().enabled = true;

            float scale = 1.0f;
            switch (tk2dSystem.CurrentPlatform)
            {
                case "2x":
                    scale = 0.5f;
                    break;
                case "4x":
                    scale = 0.25f;
                    break;
                default:
                    scale = 1.0f;
                    break;
            }

            scaler = scale; 

            Vector3 s = transform.localScale;
            s.x = scale;
            s.y = scale;
            transform.localScale = s;

            loaded = true;
            DoCallback(true);
        }

        void DoCallback(bool success)
        {
            if (_callback != null)
            {
                _callback(success);
            }
        }

        string GetTimeStamp()
        {
            DateTime currentTime = DateTime.Now;
            string h = FormatTimeStamp(currentTime.TimeOfDay.Hours.ToString());
            string m = FormatTimeStamp(currentTime.TimeOfDay.Minutes.ToString());
            string s = FormatTimeStamp(currentTime.TimeOfDay.Seconds.ToString());
            string ms = FormatTimeStamp(currentTime.TimeOfDay.Milliseconds.ToString());

            return h + ":" + m + ":" + s + ":" + ms;
        }

        /// <summary>
        /// Pads single-digit values with a leading zero, e.g. "7" becomes "07"; longer strings such
        /// as three-digit milliseconds pass through unchanged.
        /// </summary>
        string FormatTimeStamp(string str)
        {
            if (str.Length == 1)
            {
                str = "0" + str;
            }

            return str;
        }

        protected void log(object msg)
        {
            Debug.Log(GetTimeStamp() + " [" + GetType() + "] " + msg);
        }
        #region cleanup
        /// <summary>
        /// Clears the texture, callback and sprite references held by this component.
        /// </summary>
        void OnDestroy()
        {
            _texture = null;
            _callback = null;
            _sprite = null;
        }
        #endregion


    }
}
