/*
 * Sets up the scene's tk2d camera and exposes a shared blur toggle. Awake records the camera's
 * inspector zoom in defaultZoom and zooms to 0.8 on screens at least as wide as 16:9. It keeps any
 * BlurEffect in a static field so scenes can switch blur through ApplyBlur.
 */
using UnityEngine;
using System;

namespace ValnoNor.Cam {
	public class SB_GameCamera : MonoBehaviour {
		
		private tk2dCamera _camera							= null;
		public static float RATIO_3x2														= (float)Math.Round(2f/3.0,2);
		public static float RATIO_4x3														= (float)Math.Round(3f/4.0,2);
		public static float RATIO_16x9														= (float)Math.Round(9f/16.0,2);
		public static float defaultZoom														= 1f;

		private static BlurEffect _cameraBlur;
		
		void Awake() {
			_camera 															= gameObject.GetComponent<tk2dCamera>();
			defaultZoom															= _camera.ZoomFactor;
			// Compares height/width rounded to two places: 1920x1080 gives 0.56, equal to
			// RATIO_16x9, so it zooms; 1024x768 gives 0.75 and keeps the default.
			if(Ratio <= RATIO_16x9) {
				_camera.ZoomFactor 												= 0.8f;
			}

			BlurEffect blurEffect												= transform.GetComponent<BlurEffect>();
			if(blurEffect!=null) {
				_cameraBlur														= blurEffect;
				ApplyBlur(false);
			}
		}

		/// <summary>
		/// Does nothing until an instance carrying a BlurEffect has run Awake.
		/// </summary>
		public static void ApplyBlur(bool val) {
			if(_cameraBlur != null) {
				_cameraBlur.enabled												= val;
			}
		}

		public static float Ratio {
			get {
				float aspect													= (float)Screen.height / (float)Screen.width;
				aspect 															= (float)System.Math.Round(aspect,2);
				return aspect;
			}
		}

		void Start() {
			_camera.gameObject.SetActive(false); // stupid - I know..
			_camera.gameObject.SetActive(true);
		}
	}
}
