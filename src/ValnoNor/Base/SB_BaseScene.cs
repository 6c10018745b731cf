/*
 * Base class for game scenes that ties each scene into navigation, popups and analytics. Start
 * hooks the scene into the shared UI controls (except in "MainApp") and opens a timed Flurry
 * scene-start event. It creates a scene loader and popup manager and records the scene in history.
 * LoadScene stores a target that is loaded 0.2 s after the outro finishes, or at once when
 * immediate is set; Update then hands each frame to UpdateLoadingNextScene. Popups disable buttons
 * and pause the scene until the manager reports a close with none left showing. OnDestroy ends the
 * timed event and releases the loader and popup manager.
 */
using UnityEngine;
using System.Collections.Generic;

namespace ValnoNor.Base {
	public class SB_BaseScene : SB_BaseView {

		public static ValnoNor.Data.KeyValueObject SCENE_CONFIG_OBJECT = null;

		public const string STATE_LOADING_NEXT_SCENE = "stateLoadingNextScene";

		public const string EVENT_SCENE_STARTED 	= "SceneStarted";
		public const string EVENT_SCENE_EVENT 		= "SceneEvent";
		public const string EVENT_BUTTON_PRESSED 	= "ButtonPressed";


		protected string _nextSceneToLoad							= string.Empty;
		protected ValnoNor.Loaders.SB_SceneLoader _loader		= null;
		protected ValnoNor.Data.KeyValueObject _nextSceneConfig= null;


		protected bool _addSceneToHistory								= true;
		protected ValnoNor.Popups.SB_PopupManager _popupManager	= null;
		protected ValnoNor.UI.SB_UIControls _uiControls			= null;

		protected bool _userPausedGame						= false;

		protected override void Start (){			
			System.GC.Collect();
			// In "MainApp" _uiControls stays null, which is why every later use of it is
			// null-checked.
			if(Application.loadedLevelName != "MainApp") {
				_uiControls = ValnoNor.UI.SB_UIControls.instance;
				_uiControls.HideButtons();
				_uiControls.currentScene = this;
			}
			
			LogSceneStartedEvent();
			
			_animationStates			= new List<string>(new string[] { "Intro","Outro" });
			// Created before base.Start: AddDelegates uses _loader and _popupManager without null
			// checks, so they must exist by the time it runs.
			_loader						= new ValnoNor.Loaders.SB_SceneLoader();
			_popupManager				= new ValnoNor.Popups.SB_PopupManager();
			
			if(_addSceneToHistory) {
				AddSceneToHistory();
			} else {
				ValnoNor.History.SB_SceneHistory.instance.ToString();
			}

			base.Start();

			ValnoNor.Cam.SB_GameCamera.ApplyBlur(false);
		}
		
		protected void AddSceneToHistory() {
			ValnoNor.History.SB_SceneHistory.instance.AddScene(Application.loadedLevelName);
		}
		
		/// <summary>
		/// Null until Start has created the popup manager.
		/// </summary>
		public SB_BasePopup CurrentPopup
		{
			get {	
				if(_popupManager != null) {					
					return _popupManager.CurrentPopupScript;
				}
				return null;
			}
		}


		
		/// <summary>
		/// Callers can yield on the returned coroutine. It finishes only after _userPausedGame goes
		/// false, checking once per fixed update, and then at the end of a frame.
		/// </summary>
		public Coroutine _sync()
		{			
			return StartCoroutine(PauseRoutine());
		}


		public System.Collections.IEnumerator PauseRoutine() 
		{
			while(_userPausedGame) 
				yield return new WaitForFixedUpdate();
			
			yield return new WaitForEndOfFrame();
			
			yield break;
		}

		
		/// <summary>
		/// Gaining focus clears the push badge, sets the gating warning flag and starts a Flurry
		/// session; losing focus ends the session.
		/// </summary>
		void OnApplicationFocus(bool status)
		{
						
			if(status) {
				Pushwoosh.Instance.SetBadgeNumber(0);
				PlayerPrefs.SetInt(MelmeVioGatingPopup.KEY_SHOW_WARNING, 1);
			}
			
			if(status) {
				SB_Flurry.StartSession();
			} else {
				SB_Flurry.endSession();
			}
		}
		
		void OnApplicationQuit()
		{
			SB_Flurry.endSession();
		}

		public virtual string GetSceneTrackingName() {
			return Application.loadedLevelName;
		}

		/// <summary>
		/// Returns a new dictionary on each call, so the Add calls in the logging methods never
		/// clash with an earlier key.
		/// </summary>
		protected Dictionary<string,string> GetSceneTrackingParams() {
			Dictionary<string,string> dict 	= new Dictionary<string, string> ();
			dict.Add("SceneName", GetSceneTrackingName());
			return dict;
		}

		// log event to indicate that the scene has started / completed
		private void LogSceneStartedEvent() {
			// Timed event that EndSceneStartedEvent closes under the same name; scene "Menu" gives
			// "Menu_SceneStarted".
			string eventName 					= GetSceneTrackingName() + "_SceneStarted";
			SB_Flurry.logEvent(eventName, GetSceneTrackingParams(), true);
		}

		private void EndSceneStartedEvent() {
			string eventName 					= GetSceneTrackingName() + "_SceneStarted";
			SB_Flurry.endTimedEvent(eventName, GetSceneTrackingParams());
		}

		/// <summary>
		/// Every scene event is logged under one name, "&lt;scene&gt;_SceneEvent", with the
		/// particular event carried in the "EventName" parameter. A caller-supplied dictionary is
		/// modified, and Dictionary.Add throws if it already holds "EventName".
		/// </summary>
		public virtual void LogSceneEvent(string eventName, Dictionary<string,string> parameters = null, bool isTimed = false) {
			string flurryEventName	= GetSceneTrackingName() + "_SceneEvent";

			if(parameters == null) {
				parameters 				= GetSceneTrackingParams();
			}
			parameters.Add("EventName", eventName);

			SB_Flurry.logEvent(flurryEventName, parameters, isTimed);
		}

		public virtual void LogSceneEndTimedEvent(string eventName, Dictionary<string,string> parameters = null) {
			// Builds "<scene>_<eventName>", so passing "SceneEvent" ends the name LogSceneEvent
			// uses.
			string flurryEventName	= GetSceneTrackingName() + "_" + eventName;
			SB_Flurry.endTimedEvent(flurryEventName, parameters);
		}

		public virtual void LogButtonEvent(string btnName, Dictionary<string,string> parameters = null, bool isTimed = false) {
			string eventName	= GetSceneTrackingName() + "_ButtonPressed";

			if(parameters == null) {
				parameters = GetSceneTrackingParams();
			}
			// As in LogSceneEvent, Add throws if a supplied dictionary already has "ButtonName".
			parameters.Add("ButtonName", btnName);

			SB_Flurry.logEvent(eventName, parameters, isTimed);
		}

		public virtual void LogPackUnlockedEvent(int id) {
			// Not prefixed with the scene name: id 3 logs "PackUnlocked_3".
			SB_Flurry.logEvent("PackUnlocked_" + id, false);
		}
		
		public void ShowPausePopup() {
			// Set before the popup so that _sync callers wait while the game is paused.
			_userPausedGame	= true;
			ShowPopup(SB_PopupTypes.GAME_PAUSED_POPUP);
		}

		/// <summary>
		/// The popup is shown only after the scene and shared buttons are disabled and the scene is
		/// paused.
		/// </summary>
		public virtual void ShowPopup(int popupType, Popups.SB_PopupVO popupVO = null)
		{

			ButtonsEnabled(false);
			if(_uiControls != null) {
				_uiControls.ButtonsEnabled(false);
			}

			Pause(true);
			
			_popupManager.ShowPopup(popupType, popupVO);
		}
		
		protected virtual void PopupClosed() {
			// With stacked popups, closing one leaves the scene paused until the last is gone.
			if(!_popupManager.PopupIsShowing) {
				ButtonsEnabled(true);
				if(_uiControls != null) {
					_uiControls.ButtonsEnabled(true);
				}
				Pause(false);		
			}
		}
		
		protected override void AddDelegates (){
			base.AddDelegates();
			if(_uiControls != null) {
				_uiControls.OnUIControl 		+= OnBtnHandler;
			}
			// Progress and completion share one handler, which tells them apart by eventType.
			_loader.OnLoadingProgress 		+= HandleOnLoading;
			_loader.OnLoadingComplete 		+= HandleOnLoading;
			_popupManager.OnPopupEvent		+= HandleOnPopupEvent;
		}
		
		/// <summary>
		/// The null checks let this run when the loader or popup manager was never created or has
		/// already been released.
		/// </summary>
		protected override void RemoveDelegates (){
			base.RemoveDelegates();
			if(_uiControls != null) {
				_uiControls.OnUIControl    	-= OnBtnHandler;
			}
			if(_loader != null) {
				_loader.OnLoadingProgress		-= HandleOnLoading;
				_loader.OnLoadingComplete		-= HandleOnLoading;
			}
			if(_popupManager != null) {
				_popupManager.OnPopupEvent		-= HandleOnPopupEvent;
			}
		}

		protected virtual void HandleOnLoading(ValnoNor.Loaders.SB_SceneLoader loader, string eventType) {
			
		}

		protected virtual void HandleOnPopupEvent(SB_BasePopup popup, string eventType) {
			// Only "popupClosed" is acted on; other popup events are ignored here.
			switch(eventType) {								
				case "popupClosed":					
					PopupClosed();
					break;				
			}			
		}
		
		protected override void Update (){			
			base.Update();
			switch(_state){
				case STATE_LOADING_NEXT_SCENE:					
					UpdateLoadingNextScene();
				break;
			}
		}

		protected virtual void UpdateLoadingNextScene() {
			
		}

		public override void IntroComplete (){
			base.IntroComplete();
			
			if(_uiControls != null) {
				_uiControls.ButtonsEnabled(true);
			}
		}
		
		public override void OutroComplete (){
			base.OutroComplete ();			
			StartLoadingNextScene();
		}

		public void PlayOutroAndLoad(string nextSceneToLoad, string stateName = "Outro", ValnoNor.Data.KeyValueObject nextSceneConfig = null) {
			// The target is stored before the outro starts, so OutroComplete finds it when
			// StartLoadingNextScene runs.
			LoadScene(nextSceneToLoad, nextSceneConfig);
			PlayOutro(stateName);
		}


		public virtual void LoadScene(string nextSceneToLoad, ValnoNor.Data.KeyValueObject nextSceneConfig = null, bool immediate = false){			
			_nextSceneToLoad	= nextSceneToLoad;
			_nextSceneConfig	= nextSceneConfig;

			if(immediate) {
				StartLoadingNextScene();
			}
		}


		protected virtual void StartLoadingNextScene () {
			// With no target set, as after OnDestroy or when only an outro was played, nothing is
			// loaded.
			if(_nextSceneToLoad != string.Empty) {
				_state = STATE_LOADING_NEXT_SCENE;
				StartCoroutine(WaitThenLoadLevel());
			}
		}

		protected System.Collections.IEnumerator WaitThenLoadLevel() {
			// Loading starts after a fixed 0.2 s delay.
			yield return new WaitForSeconds(.2f);
			_loader.loadLevel(_nextSceneToLoad, _nextSceneConfig);
		}

		protected void SaveScreenArea(Rect area, string filename, Vector2 finalsize = new Vector2()) {
			StartCoroutine(EnumSaveScreenArea(area, filename, finalsize));
		}

		private System.Collections.IEnumerator EnumSaveScreenArea(Rect area, string filename, Vector2 finalsize = new Vector2()) {
			// Waiting for end of frame lets ReadPixels read the fully rendered frame.
			yield return new WaitForEndOfFrame();

			// Maps the area from tk2d screen-extent units, centred on the screen, to pixels.
			// Example: extents width 1024, Screen.width 2048, area.x -512, width 512 gives pcx =
			// 0, so acx = 0, and pcwid = 0.5, so wid = 1024.
			float pcwid = area.width/tk2dCamera.Instance.ScreenExtents.size.x;
			float pcx = (tk2dCamera.Instance.ScreenExtents.size.x/2 + area.x)/tk2dCamera.Instance.ScreenExtents.size.x ;
			int acx = (int)(pcx*Screen.width);
			int wid = (int)(pcwid*Screen.width);
			
			float pchgt = area.height/tk2dCamera.Instance.ScreenExtents.size.y;
			float pcy = (tk2dCamera.Instance.ScreenExtents.size.y/2 + area.y)/tk2dCamera.Instance.ScreenExtents.size.y;
			int acy = (int)(pcy*Screen.height);
			int hgt = (int)(pchgt*Screen.height);
			
			Texture2D	sshot = new Texture2D( wid, hgt );			
			sshot.ReadPixels( new Rect(acx, acy, wid, hgt), 0,0);
			sshot.Apply();
			
			// A zero final width keeps the captured size.
			if(finalsize.x>0) {
				TextureScale.Bilinear(sshot, (int)finalsize.x, (int)finalsize.y);
			}
        		
			byte[] imgBytes;
			// Any name not ending in ".png" is written as JPG.
			if(filename.EndsWith(".png")) {
				imgBytes = sshot.EncodeToPNG();	
			} else {
				imgBytes = sshot.EncodeToJPG();
			}
			
			// The bytes are already encoded, so the texture can be destroyed before the write.
			Destroy(sshot);
			
			System.IO.File.WriteAllBytes(filename, imgBytes);
		}
		
		protected override void OnBtnHandler(ValnoNor.Controls.SB_Button btn, string eventType) {
			base.OnBtnHandler(btn, eventType);
			// Only the "MouseUp" event is logged, so each press is counted once.
			if(eventType == "MouseUp") {
				LogButtonEvent(btn.name);
			}
		}
		
		protected override void OnDestroy (){
			base.OnDestroy();

			EndSceneStartedEvent();
			
			_nextSceneToLoad = string.Empty;
			
			if(_uiControls != null) {
				_uiControls		= null;
			}
			if(_loader != null) {
				_loader.OnDestroy();
				Destroy(_loader);
				_loader				= null;
			}
			if(_popupManager != null) {
				_popupManager.OnDestroy();
				Destroy(_popupManager);
				_popupManager		= null;
			}
			
		}
	}
}
