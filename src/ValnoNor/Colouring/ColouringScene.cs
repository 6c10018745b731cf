/*
 * Runs the colouring screen. It loads a drawing into the ColouringController, connects the colour
 * menu, recent colours and bottom menu, and switches between a game view and an end view used for
 * saving and sharing. Init picks the drawing from scene config, can copy or reset it, and loads
 * its saved recent colours and history from XML in a coroutine. Leaving the game, opening the end
 * view and saving to the gallery all go through ShowLoading, which sets STATE_LOAD so that Update
 * waits LOAD_PAUSE seconds before LoadStarted runs the chosen step. Saving writes the colours and
 * history XML first and then the image for the current creation ID.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using ValnoNor.Games.Colouring;
using ValnoNor.Base;
using ValnoNor.Common.Sharing;
using ValnoNor.Controls;
using ValnoNor.History;
using ValnoNor.Popups;
using ValnoNor.Sound;
using ValnoNor.Utils;
using VoxelBusters.Utility;

namespace ValnoNor.Colouring
{
	using Input = UnityEngine.Input;
	public class ColouringScene : SB_BaseScene
	{
		/// <summary>
		/// Values of _gState. STATE_LOAD marks the countdown before a deferred step, and
		/// STATE_SAVE_IMAGE is also passed to ShowLoading as an after-load choice.
		/// </summary>
		public const int				STATE_GAME = 0;
		public const int				STATE_END = 1;
		public const int				STATE_SAVE_IMAGE = 2;
		
		public const int				STATE_LOAD = 10;
		private const float				LOAD_PAUSE = 0.2f;
		
		/// <summary>
		/// After-load choices kept in _afterLoad. LoadStarted copies them into _gState, and because
		/// they equal STATE_GAME and STATE_END, leaving for the menu ends with _gState at
		/// STATE_GAME and sharing ends at STATE_END.
		/// </summary>
		private const int				AFTER_LOAD_MENU = 0;
		private const int				AFTER_LOAD_SHARE = 1;

		//---------------------------

		// messages
		private string 					_genericMessage	= string.Empty;
		/// <summary>
		/// Sharing copy read from config in Init and passed to the share component by the share
		/// buttons.
		/// </summary>
		private string 					_sharingEmailSubject = string.Empty;
		private string 					_sharingEmailBody = string.Empty;

		private int						_gState;
		/// <summary>
		/// The step to run once the load pause ends and the seconds left in that pause; ShowLoading
		/// sets both.
		/// </summary>
		private int						_afterLoad;
		private float					_loadCount;

		private ColouringController		_colourController;
		private ColourMenu				_colourMenu;
		private ColouringBottomMenu		_colouringBottomMenu;

		private GameObject				_endPictureGameObj;

		private SB_ShareComponent		_endShareComponent;

		private RecentColours			_recentColours;

		private Color					_currentColor;

		private ColouringGameData		_colouringGameData;
		/// <summary>
		/// _isNew is set when Init has to generate a creation ID, and the other flags come from
		/// scene config. They steer loading and are reported in the ColouringInit event.
		/// </summary>
		private bool					_isNew;
		private bool					_resetDrawing;
		private bool					_createDuplicateDrawing;
		private bool					_isEditingInspirationImage;

		/// <summary>
		/// Assigned only after LoadDrawingDataXML has read and parsed a drawing file.
		/// </summary>
		private XmlDocument				_drawingDataXML;
		
		//--------------------------------------
		// Lifecycle
		//--------------------------------------

		protected override void Awake ()
		{
			base.Awake ();

			_endShareComponent = this.transform.Find("End/Share").GetComponent<SB_ShareComponent>();

			// Sharing defaults to on. A stored SharingEnabled of 0 turns it off, any other stored
			// value keeps it on, and having no network turns it off whatever is stored.
			bool sharingEnabled = true;
			if(PlayerPrefs.HasKey("SharingEnabled"))
			{
				var curSharingEnabled = PlayerPrefs.GetInt("SharingEnabled");
				sharingEnabled = curSharingEnabled == 0 ? false : true;
			}

			if(Application.internetReachability == NetworkReachability.NotReachable)
			{
				sharingEnabled = false;
			}

			_endShareComponent.gameObject.SetActive(sharingEnabled);

			if(!sharingEnabled)
			{
				// With the share panel hidden, the picture holder's pixel anchor offset is set to
				// zero.
				Transform pictureHolderTransform = this.transform.Find("End/PictureHolder");
				tk2dCameraAnchor pictureCameraAnchor = pictureHolderTransform.GetComponent<tk2dCameraAnchor>();
				pictureCameraAnchor.AnchorOffsetPixels = Vector2.zero;
			}
		}

		protected override void Start ()
		{
			if(SB_BaseScene.SCENE_CONFIG_OBJECT != null)
			{
				if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("colourPage") != null)
				{
				}
			}
			
			base.Start ();
			
			_uiControls.ShowButtons (new List<string> ());

			_colourController = transform.Find("Game/ColouringController").GetComponent<ColouringController>();

			_colourMenu = transform.Find("ColourMenu").GetComponent<ColourMenu>();
			_recentColours = transform.Find("RecentColours").GetComponent<RecentColours>();
			_colouringBottomMenu = transform.Find("ColouringBottomMenu").GetComponent<ColouringBottomMenu>();
			_colouringBottomMenu.ColouringScene = this;

			// show the loader for initial load
			ShowLoader(true);
		}

		private void ShowLoader(bool val)
		{
			// The recent colours respond only while no loader is shown.
			transform.Find("Loader").gameObject.SetActive(val);
			if(!val)
			{
				_recentColours.Enable();
			}
			else
			{
				_recentColours.Disable();
			}
		}
		
		protected override void Init ()
		{
			ShowGame();
			
			AddListeners();
			
			// if new game has been started directly from Colouring menu
			// let's show the first image (doctors_01)
			if(SB_SceneHistory.instance.Length <= 1)
			{
				// This default data is overwritten whenever scene config supplies
				// colouringGameData.
				_colouringGameData = new ColouringGameData
				{
					CreationID = DrawingManager.instance.GenerateUniqueName(),
					ImageID = "doctors_01",
					ImageFileName = "default_pack/doctors_01.png"
				};
			}
			
			if(SB_BaseScene.SCENE_CONFIG_OBJECT != null)
			{
				// used for colouring menu
				if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("colouringGameData") != null)
				{
					_colouringGameData = (ColouringGameData)SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("colouringGameData");
				}
				
				// whether to clear all data associated with this drawing
				if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("resetDrawing") != null)
				{
					// The value is compared as lower-case text, so a bool true and the strings
					// "True" and "true" all set the flag.
					if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("resetDrawing").ToString().ToLower() == "true")
					{
						_resetDrawing = true;
					}
				}
				
				// whether to create a duplicate of this drawing
				// used for the 'new to creations' section
				if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("createDuplicateDrawing") != null)
				{
					if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("createDuplicateDrawing").ToString().ToLower() == "true")
					{
						_createDuplicateDrawing = true;
					}
				}
				
				if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("isEditingInspirationImage") != null)
				{
					if(SB_BaseScene.SCENE_CONFIG_OBJECT.GetValue("isEditingInspirationImage").ToString().ToLower() == "true")
					{
						_isEditingInspirationImage = true;
					}
				}
			}
			
			// if creationId is not setup here then it is a new colouring
			// create a new creationId
			if(_colouringGameData.CreationID == string.Empty)
			{
				// Only this path marks the creation as new.
				_colouringGameData.CreationID = DrawingManager.instance.GenerateUniqueName();
				warn("Generating a new _creationId: " + _colouringGameData.CreationID);
				_isNew = true;
			}

			// if we're loading a new image to colour
			// and saving a duplicate new creation
			if(_createDuplicateDrawing)
			{
				// Replace swaps every occurrence of the old ID in the folder path, so a folder
				// named after the old ID gets the new ID in its place. The folder is copied before
				// the data is updated, so the image load and later saves below use the copy.
				string oldCreationID = _colouringGameData.CreationID;
				string oldCreationFolder = _colouringGameData.CreationFolder;
				string newCreationID = DrawingManager.instance.GenerateUniqueName();
				string newCreationFolder = oldCreationFolder.Replace(oldCreationID, newCreationID);
				
				// copies the directory
				SB_FileUtils.RecursiveFolderCopy(oldCreationFolder, newCreationFolder);
				
				// update the object with the new creationId
				_colouringGameData.CreationID = newCreationID;
				_colouringGameData.CreationFolder = newCreationFolder;
			}

			// Initially we need to load a blank image...
			if(_colouringGameData.ImageFileName.Length > 0)
			{
				// _resetDrawing is passed to the controller, and when it is set the saved colours
				// and history are also not loaded further down.
				_colourController.LoadImage(_colouringGameData.CreationFolder, _colouringGameData.ImageFileName, _resetDrawing);
			}
			else
			{
				error("UNEXPECTED COLOURING IMAGE FILENAME: " + _colouringGameData.ImageFileName);
			}
			
			// now let's load history and recent colours (if any)...
			FileInfo drawingDataFile = DrawingManager.instance.GetDrawingXML(_colouringGameData.CreationFolder);
			if(drawingDataFile != null)
			{
				if(_resetDrawing)
				{
				}
				else
				{
					// The XML is read in a coroutine, so the recent colours and history are filled
					// in on a later frame, after Init has returned.
					StartCoroutine(LoadDrawingDataXML(drawingDataFile.FullName));
				}
			}
			else
			{
				warn("Drawing XML file does not exist");
			}
			
			//---------------------------------------------
			// Setup copy for end screens
			
			Text endScreenTitleLabel = transform.Find("End/title/label").GetComponent<Text>();
			string endScreenTitle = SB_Utils.GetNodeValueFromConfigXML ("config/copy/menus/my_creations/text", "title", "id");
			endScreenTitleLabel.text = SB_Utils.SanitizeString(endScreenTitle);
			
			Text endScreenShareTitleLabel = transform.Find("End/Share/Title/label").GetComponent<Text>();
			string endScreenShareTitle = SB_Utils.GetNodeValueFromConfigXML ("config/copy/menus/my_creations/text", "share_title", "id");
			endScreenShareTitleLabel.text = SB_Utils.SanitizeString(endScreenShareTitle);
			
			//---------------------------------------------
			// Sharing
			
			_genericMessage = SB_Utils.GetNodeValueFromConfigXML ("config/copy/sharing/text", "generic_message", "id");
			_sharingEmailSubject = SB_Utils.GetNodeValueFromConfigXML ("config/copy/sharing/text", "email_subject", "id");
			_sharingEmailBody = SB_Utils.GetNodeValueFromConfigXML ("config/copy/sharing/text", "email_body", "id");
			
			// Keys are added only for flags that are set. ImageID is always present and gets an
			// _inspiration suffix when an inspiration image is being edited, so doctors_01 becomes
			// doctors_01_inspiration.
			Dictionary<string, string> logEventData = new Dictionary<string, string>();

			if(_isNew)
			{
				logEventData.Add("IsNew", _isNew.ToString());
			}
			if(_resetDrawing)
			{
				logEventData.Add("IsReset", _resetDrawing.ToString());
			}
			if(_createDuplicateDrawing)
			{
				logEventData.Add("IsDuplicate", _createDuplicateDrawing.ToString());
			}
			if(_isEditingInspirationImage)
			{
				logEventData.Add("IsEditingInspirationImage", _isEditingInspirationImage.ToString());
				logEventData.Add("ImageID", _colouringGameData.ImageID + "_inspiration");
			}
			else
			{
				logEventData.Add("ImageID", _colouringGameData.ImageID);
			}
			
			LogSceneEvent("ColouringInit", logEventData);
		}
		
		private void AddListeners()
		{
			// Handlers are assigned, not added, so each one replaces the callback set before.
			// Picks from the controller and the colour menu both go through HandleColourChanged,
			// while a released recent colour only calls SetColour and is not added again.
			_colourController.OnColourPicked = HandleColourChanged;
			_colourController.OnPictureLoaded = HandlePictureLoaded;
			_colourController.ColourHistory.OnChanged = HandleOnHistoryChanged;
			_colourMenu.OnColourChange = HandleColourChanged;
			_colourMenu.OnMenuShowing = HandleMenuShowing;
			_recentColours.OnReleaseCallback = HandleOnRecentColoursReleased;
		}
		
		private void RemoveListeners()
		{
			_colourController.OnColourPicked = null;
			_colourController.OnPictureLoaded = null;
			_colourController.ColourHistory.OnChanged = null;
			_colourMenu.OnColourChange = null;
			_colourMenu.OnMenuShowing = null;
			_recentColours.OnReleaseCallback = null;
		}
		
		private void HandleColourChanged(Color col)
		{
			// SetColour applies the colour first; then it is added to the recent list and the
			// returned item is marked selected.
			SetColour(col);
			
			// add to recent colours
			RecentColoursMenuItem menuItem = _recentColours.Add(col);
			menuItem.Selected = true;
		}
		
		private void HandlePictureLoaded()
		{
			// Runs when the controller finishes loading the picture; hiding the loader also
			// re-enables the recent colours.
			ShowLoader(false);
		}
		
		private void HandleOnHistoryChanged(ColourHistory colourHistory)
		{
		}
		
		private void HandleMenuShowing(bool menuIsShowing)
		{
			// Painting input stays paused for as long as the colour menu reports that it is
			// showing.
			_colourController.Paused = menuIsShowing;
		}
		
		private void HandleOnRecentColoursReleased(RecentColoursMenuItem menuItem)
		{
			SetColour(menuItem.Colour);
		}
		
		private void SetColour(Color col)
		{
			// The single place that applies a colour: it stores it, sends it to the controller and
			// clears the bottom-menu selection.
			_currentColor = col;
			_colourController.SetColouringColour(col);
			_colouringBottomMenu.DeselectAll();
		}
		
		protected override void Update ()
		{
			// Counts the pause down once per frame. LoadStarted moves _gState off STATE_LOAD, so
			// it runs once; at 60 fps the 0.2 s pause lasts about 12 frames.
			if(_gState == STATE_LOAD)
			{
				_loadCount -= Time.deltaTime;

				if(_loadCount <= 0)
				{
					LoadStarted();
				}
			}

			// The base scene update runs only while the game is not user-paused and no popup is
			// open.
			if(_userPausedGame || _popupManager.CurrentPopupObject != null)
			{
			}
			else
			{
				Vector3 mousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);
				if(Input.GetMouseButtonUp(0))
				{
				}
				
				base.Update();
			}
			
			// android back button
			if (Input.GetKeyUp(KeyCode.Escape) && SB_Globals.PLATFORM_ID != SB_BuildPlatforms.Amazon)
			{
				HandleBackButton();
			}
		}

		
		/**
		 * Function: HandleOnPopupEvent
		 * Desc: Deal with the popup events
		 * Scope: Protected
		 * Param: 1. SB_BasePopup popup - the popup object
		 * Param: 2. string eventType - the popup event
		 * Return: void
		*/
		override protected void HandleOnPopupEvent(SB_BasePopup popup, string eventType)
		{
			switch (eventType)
			{
			case "gatingSuccess":
				break;
				
			case "popupClosed":
				// Reverses what ShowHelp does when it opens its popup: the recent colours come
				// back on and colouring is unpaused. The base handler runs after the switch in
				// every case.
				_recentColours.Enable ();
				_colourController.Paused = false;
				break;
				
			case "popupStarted":
				break;
			}
			
			base.HandleOnPopupEvent (popup, eventType);
		}
		
		public void ShowHelp()
		{
			SB_PopupVO popupVO = new SB_PopupVO(SB_PopupManager.HELP_POPUP, "Prefabs/SB_HelpPopup_Prefab", string.Empty, string.Empty, null);
			ShowPopup(SB_PopupManager.HELP_POPUP, popupVO);
			
			// Reversed by the popupClosed event in HandleOnPopupEvent.
			_recentColours.Disable();
			_colourController.Paused = true;
		}
		
		public void Enable( bool val )
		{
			_colouringBottomMenu.Enable(val);
			transform.Find("ui_back_btn").GetComponent<SB_Button>().enabled = val;
		}
		
		override protected void OnBtnHandler(SB_Button btn, string eventType)
		{
			// Base handling runs first, even for presses that are ignored below while paused or
			// while a popup is open.
			base.OnBtnHandler(btn, eventType);
			if(_userPausedGame || _popupManager.CurrentPopupObject != null)
			{
			}
			else if(eventType == "MouseUp")
			{
				// The colour menu button plays its own sound, and every other button plays the
				// standard press sound.
				if(btn.name == "ColourMenuBtn")
				{
					SB_SoundManager.instance.PlaySound("Audio/SFX/UI/SndPlace", 0.7f);
				}
				else
				{
					PlayButtonPressSound();
				}
			
				switch(btn.name)
				{
				case "TestFillBtn":
					_colourController.DoTestFill();
					break;
				
				case "ColourMenuBtn":
					_colourMenu.ToggleMenu();
					break;
				
				case "ui_back_btn":
					MonoBehaviourExtensions.ResumeUnity(this);
					HandleBackButton();
					break;
				
				case "share_email_btn":
					// Each share button passes the sharing copy from config and the controller's
					// current sharing texture to the share component.
					_endShareComponent.SendEmailWithImage(_sharingEmailSubject, _sharingEmailBody, new string[] {}, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_facebook_btn":
					_endShareComponent.ShareImageOnFB(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_twitter_btn":
					_endShareComponent.ShareImageOnTwitter(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_whatsapp_btn":
					_endShareComponent.ShareImageOnWhatsApp(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_instagram_btn":
					_endShareComponent.ShareImageOnInstagram(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_skype_btn":
					_endShareComponent.ShareImageOnSkype(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_pinterest_btn":
					_endShareComponent.ShareImageOnPinterest(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				case "share_others_btn":
					_endShareComponent.ShareImageUsingShareSheet(_genericMessage, _colourController.ColouringArea.GetSharingTexture);
					break;
				}
			}
		}
		
		private void HandleBackButton()
		{
			// In the game view this leaves through a loading pause that saves or deletes the
			// creation; on the end view it returns to the game. During STATE_LOAD or
			// STATE_SAVE_IMAGE it does nothing, so repeated presses cannot start a second load.
			if(_gState == STATE_GAME)
			{
				ShowLoading(AFTER_LOAD_MENU);
			}
			else if(_gState == STATE_END)
			{
				ShowGame();
			}
		}
		
		public void SaveImageToGallery()
		{
			// Pauses the scene and disables the controls, then encodes the sharing texture as PNG
			// and saves it in a coroutine. The handler is attached before the coroutine starts,
			// and the gallery file name ends with the creation ID.
			_userPausedGame = true;
			Enable(false);
			
			ScreenshotManager.ImageFinishedSaving += ScreenshotSaved;
			
			string galleryFilename = string.Empty;
			if(_colouringGameData != null)
			{
				galleryFilename = "MelmeVioColouring" + _colouringGameData.CreationID;
				Texture2D outputTexture = _colourController.ColouringArea.GetSharingTexture;
				if(outputTexture != null)
				{
					byte[] pngBytes = outputTexture.EncodeToPNG();
					StartCoroutine(ScreenshotManager.SaveExisting(pngBytes, galleryFilename));
				}
				else Debug.LogError("*** sharingTexture is null!!! NOT saving image");
			}
			else
			{
				Debug.LogError("*** _colouringGameData is null!!! NOT saving image");
			}
		}
		
		private void ScreenshotSaved(string path)
		{
			// Detached so that this handler runs once per save, then the scene is left.
			ScreenshotManager.ImageFinishedSaving -= ScreenshotSaved;

			LoadPreviousScene();
		}
		
		public void LoadPreviousScene()
		{
			LoadScene(SB_SceneHistory.instance.GetPreviousItem(true), null, true);
		}

		public void LoadMyDrawingsScene()
		{
			// History is stepped back and its last item removed before the creations menu loads,
			// instead of returning to the previous scene.
			SB_SceneHistory.instance.GetPreviousItem(true);
			SB_SceneHistory.instance.RemoveLastItem();
			LoadScene("ColouringMenuMyCreations", null, true);
		}

		public void ShowGame()
		{
			// Switches to the game view, destroys the end-view clone and unused colouring objects,
			// then forces a collection. Init also calls this first.
			_gState = STATE_GAME;
			transform.Find("Game").gameObject.SetActive(true);
			transform.Find("End").gameObject.SetActive(false);
			transform.Find("ColourMenuBtn").gameObject.SetActive(true);
			_recentColours.gameObject.SetActive(true);
			_colouringBottomMenu.SetState(STATE_GAME);
			
			if(_endPictureGameObj != null)
			{
				Destroy(_endPictureGameObj);
			}
			
			if(_colourController != null && _colourController.ColouringArea != null)
			{
				_colourController.ColouringArea.ClearUnusedObjects();
			}
			
			DoGarbageCollection();
		}
		
		private void DoGarbageCollection()
		{
			// Forces a managed collection and unloads assets that are no longer referenced, once
			// views have been swapped and clones destroyed.
			GC.Collect();
			Resources.UnloadUnusedAssets();
		}
		
		public void ShowEnd()
		{
			ShowLoading(AFTER_LOAD_SHARE);
		}
		
		public void EndReadyToShow()
		{
			_gState = STATE_END;

			// SaveDrawing shows the loader, so it is hidden straight afterwards.
			SaveDrawing();
			
			ShowLoader(false);

			transform.Find("Game").gameObject.SetActive(false);
			transform.Find("End").gameObject.SetActive(true);
			transform.Find("ColourMenuBtn").gameObject.SetActive(false);
			_recentColours.gameObject.SetActive(false);
			_colouringBottomMenu.SetState(STATE_END);

			// clone the drawn image
			Transform pictureTransform = transform.Find("End/PictureHolder/Picture");
			if(_endPictureGameObj != null)
			{
				Destroy(_endPictureGameObj);
			}

			// The end view shows a copy of the colouring area parented under the picture holder,
			// at unit local scale and at the origin; every sprite renderer in the copy is switched
			// on.
			_endPictureGameObj = (GameObject)Instantiate(_colourController.ColouringArea.gameObject);
			_endPictureGameObj.transform.SetParent(pictureTransform);
			_endPictureGameObj.transform.localScale = Vector2.one;
			_endPictureGameObj.transform.localPosition = Vector2.zero;

			SpriteRenderer[] spriteRenderers = _endPictureGameObj.GetComponentsInChildren<SpriteRenderer>();
			foreach (SpriteRenderer spriteRenderer in spriteRenderers)
			{
				spriteRenderer.enabled = true;
			}		
			
			// The scale goes on the picture parent, not on the clone: 0.5 normally and 0.25 when
			// the tk2d platform is 1x, with z kept.
			float scale = 0.5f;
			
			// resize for low resolution
			if(tk2dSystem.CurrentPlatform == "1x")
			{
				scale = 0.25f;
			}
			
			Vector3 newScale = pictureTransform.localScale;
			newScale.x = scale;
			newScale.y = scale;
			pictureTransform.localScale = newScale;
			
			DoGarbageCollection();
		}
		
		public void Undo()
		{
			_colourController.Undo();
		}
		
		public void SetColourPickerState()
		{
			_colourController.SetState(ColouringController.STATE_COLOUR_PICK);
		}
		
		public void ShowLoading(int afterload)
		{
			// Starts the deferred step: controls off, loader on, and _gState set to STATE_LOAD so
			// Update calls LoadStarted after LOAD_PAUSE seconds. afterload should be
			// AFTER_LOAD_MENU, AFTER_LOAD_SHARE or STATE_SAVE_IMAGE; for any other value
			// LoadStarted only re-enables the controls.
			_loadCount = LOAD_PAUSE;

			Enable(false);
			ShowLoader(true);

			_afterLoad = afterload;
			_gState = STATE_LOAD;
		}

		public void LoadStarted()
		{
			_gState = _afterLoad;

			if(_gState == AFTER_LOAD_MENU)
			{
				// if nothing has been drawn let's delete the creation
				if(_colourController.ColourHistory.History.Count == 0)
				{
					DeleteDrawing(_colouringGameData.CreationID);
				}
				else
				{
					// save drawing (if it has changed)
					SaveDrawing();
				}
				
				// Both branches then leave for the previous scene.
				LoadPreviousScene();
			}
			else if(_gState == AFTER_LOAD_SHARE)
			{
				EndReadyToShow();
			}
			else if(_gState == STATE_SAVE_IMAGE)
			{
				SaveImageToGallery();
			}

			// The controls stay off during a gallery save, until ScreenshotSaved leaves the scene.
			Enable(_gState != STATE_SAVE_IMAGE);
		}
		
		public void StartSaveImage()
		{
			ShowLoading(STATE_SAVE_IMAGE);
		}
		
		public void SaveDrawing()
		{
			// The XML file is written before the image. Both are saved under the current ImageID
			// and CreationID, so a duplicate is saved under its new ID.
			ShowLoader(true);

			WriteDrawingDataXML();
			
			_colourController.SaveImage(_colouringGameData.ImageID, _colouringGameData.CreationID);
		}
		
		private IEnumerator LoadDrawingDataXML(string fileName)
		{ 
			string url = "file:///" + fileName; 
			WWW www = new WWW ( url ); 
			
			yield return www;
			
			if(www.error == null && www.text.Length > 16)
			{
				StringReader sr = new StringReader (www.text);
				sr.Read();
				_drawingDataXML = new XmlDocument();
				_drawingDataXML.LoadXml (sr.ReadToEnd());
				
				// The saved string is the first child of drawing/colours and of drawing/history;
				// an empty element has no child and is skipped.
				XmlNode drawingColoursNode = _drawingDataXML.SelectSingleNode("drawing/colours").FirstChild;
				if(drawingColoursNode != null && !_resetDrawing)
				{
					string colours = drawingColoursNode.Value;
					_recentColours.FromXMLString(colours);
				}
				
				XmlNode drawingHistoryNode = _drawingDataXML.SelectSingleNode("drawing/history").FirstChild;
				if(drawingHistoryNode != null && !_resetDrawing)
				{
					string history = drawingHistoryNode.Value;
					_colourController.ColourHistory.FromXMLString(history);
				}
			}
			else
			{
				Debug.LogError ("----> ERROR: " + www.error);
			}
			
			www.Dispose();
			www = null;
			
			StopCoroutine(LoadDrawingDataXML(fileName));
		}
		
		private void DeleteDrawing(string drawingId)
		{
			DrawingManager.instance.DeleteDrawing(drawingId);
		}
		
		private void WriteDrawingDataXML()
		{
			// Wraps the recent-colours and history fragments in a drawing root. LoadXml throws if
			// the combined text is not well-formed, and then nothing is saved. The beautified text
			// is what LoadDrawingDataXML reads back later.
			string xmlData = "<drawing>\n";
			xmlData += "\t" + _recentColours.ToXMLString();
			xmlData += "\t" + _colourController.ColourHistory.ToXMLString();
			xmlData += "\n</drawing>";
			
			XmlDocument doc = new XmlDocument();
			doc.LoadXml (xmlData);
			string beautifiedXML = doc.BeautifyXML();
			
			DrawingManager.instance.SaveDrawingXML(beautifiedXML, _colouringGameData.ImageID, _colouringGameData.CreationID);
		}

		protected override void OnDestroy ()
		{
			// Listeners are removed before the references are cleared, while the components they
			// point at are still assigned.
			RemoveListeners();
			
			_recentColours.OnReleaseCallback = null;
			_recentColours = null;
			
			base.OnDestroy ();
		}
	}
}
