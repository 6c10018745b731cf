/*
 * Grabs part of the camera's view into a new texture, optionally with a transparent background.
 * The camera stays inactive between grabs. TakeScreenGrab activates it, renders once into a
 * screen-sized render texture and reads the requested rect. It then restores the clear settings
 * through Reset and turns the camera off again unless showBoundsPreview is set. With the preview
 * on, OnGUI draws a half-transparent red box over the last rect.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Cam {
	/// <summary>
	/// Takes a snapshot from the camera, copies it to a selection texture, 
	/// returns texture
	/// </summary>
	public class SB_GrabCamera : MonoBehaviour {

		private Texture2D _debugTexture 						= null;
		private Rect _rect;

		private CameraClearFlags _defaultCameraClearFlags;
		private Color _defaultCameraColour;

		public bool showBoundsPreview							= false;

		void Start() {
			// Stored before ApplyTransparency changes them, so Reset can restore them.
			_defaultCameraClearFlags 							= camera.clearFlags;
			_defaultCameraColour								= camera.backgroundColor;

			gameObject.camera.gameObject.SetActive(false); // stupid - I know..
		}

		private void ApplyTransparency() {
			camera.clearFlags 									= CameraClearFlags.SolidColor;
			camera.backgroundColor 								= Color.clear;
		}

		private void Reset() {
			camera.clearFlags 									= _defaultCameraClearFlags;
			camera.backgroundColor 								= _defaultCameraColour;

			if(showBoundsPreview == false) {
				gameObject.camera.gameObject.SetActive(false);
			}
		}

		/// <summary>
		/// Each call returns a new texture sized from rect truncated to whole pixels. The rect is
		/// read in pixels from the screen-sized render texture.
		/// </summary>
		public Texture2D TakeScreenGrab(Rect rect, bool transparent = true) {

			gameObject.camera.gameObject.SetActive(true);

			_rect 												= rect;

			if(showBoundsPreview == true) {
				_debugTexture									= CreateDebugTexture();
			}

			RenderTexture rt 									= new RenderTexture(Screen.width, Screen.height, 32);
			rt.format 											= RenderTextureFormat.ARGB32;

			if(transparent) {
				ApplyTransparency();
			}

			this.camera.targetTexture 							= rt;
			this.camera.Render();

			RenderTexture.active 								= rt;

			Texture2D grab 										= new Texture2D((int)rect.width, (int)rect.height, TextureFormat.ARGB32, true);
			Debug.Log("[SB_GrabCamera] rect: " + rect);
			grab.ReadPixels(rect, 0, 0);
			grab.Apply();

			// Clearing both lets the camera and later reads go back to the screen.
			this.camera.targetTexture 							= null;
			RenderTexture.active 								= null;

			Reset();

			return grab;
		}

		private Texture2D CreateDebugTexture()
		{
			Color col 											= new Color(1.0f, 0.0f, 0.0f, 0.5f);
			Texture2D colorTexture 								= new Texture2D(1, 1);
			colorTexture.SetPixel(0, 0, col);
			colorTexture.Apply();
			return colorTexture;
		}

		void OnGUI()

		{
			if(_debugTexture == null)
				return;
			
			// This sets the background of the shared GUI skin's box style, so other boxes drawn
			// with that skin also change.
			GUI.skin.box.normal.background 						= _debugTexture;
			
			GUI.Box(_rect, GUIContent.none);
		}

		void OnDestroy() {
			if(_debugTexture != null) {
				Destroy(_debugTexture);
				_debugTexture									= null;
			}
		}
	}
}
