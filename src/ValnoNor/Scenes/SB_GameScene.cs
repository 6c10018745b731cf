using UnityEngine;
using System.Xml;
using System.Collections.Generic;
using ValnoNor.Base;
using ValnoNor.Controls;
using ValnoNor.Data;
using ValnoNor.Popups;
using ValnoNor.User;
using ValnoNor.Utils;

using ValnoNor.Games.Common;
using ValnoNor.Games.Common.VO;
using ValnoNor.InAppPurchasing.Shop;

namespace ValnoNor.Scenes
{
	/// <summary>
	/// Base scene for a single game. Start reads this game's attributes from _gameXML and links to
	/// the profile's GameDataVO, so _gameXML must be set before base Start runs here, or
	/// ParseGameXML throws.
	/// </summary>
	public class SB_GameScene : SB_BaseScene
	{
		#region Constants ==================================================
		public const string STATE_GAME_OVER = "stateGameOver";
		#endregion
		
		#region member vars
		
		protected int _skillLevel;
		protected int _gameScore;
		
		/// <summary>
		/// The help popup to be displayed when help button is clicked.
		/// </summary>
		protected SB_PopupVO _gameHelpPopupVO;
		
		/// <summary>
		/// The difficulty select screen that is loaded under the
		/// menu when not using InGameMenu.
		/// </summary>
		protected GameObject _difficultySelect;
		
		/// <summary>
		/// Reference to the difficulty select menu script.
		/// </summary>
		protected DifficultySelect _difficultySelectScript;
		
		/// <summary>
		/// Skip intro button.
		/// </summary>
		protected GameObject _skipButtonGameObject;
		
		/// <summary>
		/// Just the xml node for this game from gamecopy.xml.
		/// </summary>
		protected XmlNode _gameXML;
		
		/// <summary>
		/// The id of this game, retrieved from the game copy xml.
		/// </summary>
		protected int _gameId;
		
		/// <summary>
		/// Whether or not the levels in this game are locked.
		/// </summary>
		protected bool _levelslocked;
		
		/// <summary>
		/// List of stickers that can be unlocked by completing this game
		/// at any level.
		/// </summary>
		protected int[] _stickerIDs;
		
		/// <summary>
		/// DataVO that holds all information about played this game.
		/// </summary>
		protected GameDataVO _gameDataVO;
		
		/// <summary>
		/// The number of seconds spent playing this game.
		/// </summary>
		protected float _gameTimePlayed;
		
		/// <summary>
		/// Whether or not this scene is displaying just the game end screen.
		/// </summary>
		protected bool _isGameEndScreen;
		
		protected List<string> _uiButtons = new List<string>{"ui_menu_btn", "ui_pause_btn"};
		
		protected string _gameName = string.Empty;
		
		protected int _voiceIdleCount;
		protected int _maxVoiceIdleCount;
		protected float _idleCount = 10;
		protected float _maxIdle = 10;
		#endregion
		
		#region accessors
		#endregion
		
		#region public properties
		#endregion
		
		#region unity methods =============================================	
		protected override void Start()
		{
			base.Start();
			_uiControls.ShowButtons(_uiButtons);
			// This must run before GetGameDataVO, which matches on _gameId; until the XML is
			// parsed _gameId is still 0.
			ParseGameXML();
			_gameDataVO = GetGameDataVO();
			
			//NOTE :: This places btn_skip into the _buttons list.
			_skipButtonGameObject = GameObject.Find("btn_skip");
			if(_skipButtonGameObject != null)
			{
				SB_Button skipButton = _skipButtonGameObject.GetComponent<SB_Button>();
				skipButton.isActive = true;
				_buttons.Add(skipButton);
			}
			else
			{
				warn("btn_skip not found in this scene!");
			}
			
			// A null VO is only logged here, but Update, InitGame and GameOver dereference it
			// without checking, so a game id missing from the profile fails later on.
			if (_gameDataVO == null)
			{
				error("_gameDataVO is null!!!!");
			}
			else
			{
				_gameDataVO.hasBeenPlayed = true;
			}
		}
		
		/// <summary>
		/// Shows the pause popup when the application is paused.
		/// </summary>
		/// <param name='val'>
		/// True if a button on the menu or the home button has been pressed.
		/// When false, game is being resumed.
		/// </param>
		void OnApplicationPause(bool val)
		{
			// Guarding against STATE_PAUSED stops a second pause popup from opening when the app
			// is backgrounded while it is already paused.
			if(val && State() != STATE_PAUSED)
			{
				ShowPausePopup();
			}
		}
		#endregion
		
		#region public methods =============================================
		#endregion
		
		#region protected methods ===========================================
		/// <summary>
		/// Parses the game XML.
		/// </summary>
		protected void ParseGameXML()
		{
			if (_gameXML == null)
			{
				throw new System.NullReferenceException("SB_GameScene.ParseGameXML() :: Error - game xml is null!");
			}
			//On load, get game xml specific attributes set
			_gameId = int.Parse(_gameXML.Attributes.GetNamedItem("id").Value);
			_gameName = _gameXML.Attributes.GetNamedItem("name").Value;
			_levelslocked = bool.Parse(_gameXML.Attributes.GetNamedItem("levelslocked").Value);
			
			string stickerStr = _gameXML.Attributes.GetNamedItem("stickers").Value;
			char[] stickerDelimit = {','};
			string[] stickersInStr = stickerStr.Split(stickerDelimit);

			// Split always yields at least one entry, so an empty "stickers" attribute still
			// creates a one-element array. The length check below leaves that element as 0 rather
			// than parsing "".
			_stickerIDs = new int[stickersInStr.Length];
			if (stickerStr.Length > 0)
			{
				int i = 0;
				// With "3,7,12" the result is {3, 7, 12}. Any blank entry, such as from "3,,7" or
				// a trailing comma, makes int.Parse throw.
				foreach (string idText in stickersInStr)
				{
					_stickerIDs[i] = int.Parse(idText);
					i++;
				}
			}
		}
		
		/// <summary>
		/// Takes the passed in gameId and goes through the current profiles
		/// game data to find a match. Once find return the gameDataVO for that
		/// game.
		/// </summary>
		/// <returns>
		/// The game data vo.
		/// </returns>
		protected GameDataVO GetGameDataVO(int gameId = -1)
		{
			//If -1 is passed in, use the already set gameId in case the game
			//hasn't been parsed yet...for whatever reason...
			if (gameId == -1)
			{
				gameId = _gameId;
			}
			SB_ProfileVO vo = SB_UserProfileManager.instance.CurrentProfile;
			foreach (GameDataVO gameVO  in vo.gameData)
			{
				if (gameVO.id == gameId)
				{
					return gameVO;
				}
			}
			return null;
		}
		
		/// <summary>
		/// Subclasses should
		/// override this method to add their own game initialization.
		/// </summary>
		protected virtual void InitGame()
		{
			// The end-screen variant reuses this scene, so it must not reset the timer or count
			// another play.
			if (!_isGameEndScreen)
			{
				_gameTimePlayed = 0;
				_gameDataVO.sessionSecsPlayed = 0;
				_gameDataVO.numberOfPlays++;
			}
		}
		
		/// <summary>
		/// Creates and sets up the difficultly select screen.
		/// </summary>
		/// <param name='resourceName'>
		/// Resource name of the difficulty select prefab.
		/// </param>
		/// <param name='animationClipName'>
		/// Animation clip name.
		/// </param>
		protected virtual void ShowDifficultySelect(string resourceName, string animationClipName)
		{	
			_difficultySelect = CreatePrefabGameObject(resourceName);
			_difficultySelectScript = _difficultySelect.GetComponent<DifficultySelect>();
			AddViewDelegates(_difficultySelectScript);
			
			if (_levelslocked)
			{
				// The stored skillLevel, which GameOver raises to one past the highest level
				// completed, controls which buttons are unlocked. The unlockRequired flag is
				// consumed here so that the unlock is shown only once.
				_difficultySelectScript.LockButtons(_gameDataVO.skillLevel, _gameDataVO.unlockRequired);
				_gameDataVO.unlockRequired = false;
			}
			_animationController.PlayAnimation(animationClipName);
		}
		
		/// <summary>
		/// Updates the game data vo, see SB_ProfileVO.
		/// </summary>
		protected virtual void UpdateGameDataVO()
		{
			//Don't update gameDataVO or save profile if
			//this is the game end screen.
			if (_isGameEndScreen)
			{
				return;
			}
			
			SB_ProfileVO vo = SB_UserProfileManager.instance.CurrentProfile;
			int index = 0;
			foreach (GameDataVO gameVO  in vo.gameData)
			{
				if (gameVO.id == _gameId)
				{
					// The session time is added once per scene, because this method runs from
					// OnDestroy. The float is truncated, so 59.9 seconds counts as 59.
					_gameDataVO.totalSecsPlayed += (int)_gameTimePlayed;
					// The VO is written back at the same index it was found at, and the profile is
					// saved immediately. If there is no matching id, nothing is saved.
					vo.gameData[index] = _gameDataVO;
					SB_UserProfileManager.instance.SaveProfileData(vo);
					return;
				}
				index++;
			}
			return;
		}
			
		/// <summary>
		/// Calls base, then disables the difficulty select buttons if it is open.
		/// </summary>
		/// <param name='popupType'>
		/// Popup type.
		/// </param>
		/// <param name='popupVO'>
		/// Popup vo.
		/// </param>
		public override void ShowPopup(int popupType, SB_PopupVO popupVO = null)
		{
			base.ShowPopup(popupType, popupVO);
			if (_difficultySelectScript != null)
			{
				_difficultySelectScript.ButtonsEnabled(false);
			}
		}
		
		/// <summary>
		/// If the difficulty select is not null, re-enable buttons.
		/// </summary>
		protected override void PopupClosed()
		{
			base.PopupClosed();
			// Buttons are re-enabled only once no popup is open, so closing one popup that was
			// stacked over another keeps the menu locked.
			if (_popupManager.PopupIsShowing == false && 
				_difficultySelectScript != null)
			{
				_difficultySelectScript.ButtonsEnabled(true);
			}
		}
		
		/// <summary>
		///   <para>Handles the on button.</para>
		/// </summary>
		protected override void OnBtnHandler(SB_Button btn, string eventType)
		{
			base.OnBtnHandler(btn, eventType);
			if (eventType == "MouseUp")
			{
				switch (btn.name)
				{
				case "ui_menu_btn":
					LogButtonEvent("menu");
					ShowPopup(SB_PopupManager.MENU_POPUP);
					break;
				case "ui_pause_btn":
					LogButtonEvent("pause");
					// This flag records that the user opened the pause popup, so that closing help
					// or gating goes back to pause instead of straight into play.
					_userPausedGame = true;
					ShowPopup(SB_PopupManager.PAUSE_POPUP);
					break;
				case "ui_parents_area_btn":
					LoadParentsArea();
					break;
				case "btn_skip":
					LogButtonEvent("skipintro");
					IntroComplete();
					break;
				case "btn_back":
					LogButtonEvent("backpress");
					ReturnToMenu();
					break;
				case "btn_next":
					LogButtonEvent("nextpress");
					MoveToNextGame();
					break;
				default:
					break;
				}
			}
		}

		/// <summary>
		/// Hides the skip button after the intro has completed.
		/// </summary>
		public override void IntroComplete()
		{
			base.IntroComplete();
			if (_skipButtonGameObject != null)
			{
				_skipButtonGameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Loads the title menu.
		/// </summary>
		protected virtual void ReturnToMenu()
		{
			LoadScene("TitleMenu", null, true);
		}
		
		/// <summary>
		/// Loads the next game in the game order.
		/// </summary>
		protected virtual void MoveToNextGame()
		{
			LoadScene(GetNextGame(), null, true);
		}
		
		private string GetNextGame()
		{
			int from = 0;
			// The prefix of the scene name up to "Game" is used as the key, so for "FooGame" the
			// key is "Foo". Note that Substring(0, to) takes the first "to" characters. If "Game"
			// is not found, the name minus its last character is used.
			int to = Application.loadedLevelName.IndexOf("Game");
			if (to < 0)
			{
				to = Application.loadedLevelName.Length - 1;
			}
			
			// The loop stops before the last entry, so numgame + 1 always stays in range. The last
			// game in the order, or a scene that is not found, returns the current scene, which
			// reloads it.
			for (int i = SB_Globals.GAME_ORDER.Length - 1, numgame = 0; numgame < i; ++numgame) 
			{
				
				string game = Application.loadedLevelName.Substring(from, to);
				
				if (SB_Globals.GAME_ORDER[numgame].IndexOf(game) > -1)
				{
					return SB_Globals.GAME_ORDER[numgame + 1];
				}
			}
			return Application.loadedLevelName;
		}
		
		/// <summary>
		/// Diff view buttons
		/// </summary>
		/// <param name='view'>
		/// View.
		/// </param>
		/// <param name='btn'>
		/// Button that triggered the event.
		/// </param>
		/// <param name='eventType'>
		/// Event type.
		/// </param>
		protected virtual void OnViewButton(SB_BaseView view, SB_Button btn, string eventType)
		{
			if (eventType == "MouseUp")
			{
				//Check for difficulty select button presses
				if (view == _difficultySelectScript)
				{
					switch (btn.name)
					{
					case "level1_btn":
						_skillLevel = 0;
						break;
					case "level2_btn":
						_skillLevel = 1;
						break;
					case "level3_btn":
						_skillLevel = 2;
						break;
					case "level4_btn":
						_skillLevel = 3;
						break;
					case "level5_btn":
						_skillLevel = 4;
						break;			
					case "level6_btn":
						_skillLevel = 5;
						break;			
					case "level7_btn":
						_skillLevel = 6;
						break;			
					case "level8_btn":
						_skillLevel = 7;
						break;			
					case "level9_btn":
						_skillLevel = 8;
						break;			
					case "level10_btn":
						_skillLevel = 9;
						break;
					default:
						break;
					}
				}
				// This log runs for every MouseUp from any view. For buttons that are not level
				// buttons, it reports whatever _skillLevel already holds.
				LogButtonEvent("skilllevel_"+_skillLevel);
			}
		}
		
		/// <summary>
		///   <para>Called when a view's state changes.</para>
		/// </summary>
		/// <param name="view">View whose state has changed</param>
		/// <param name="state">State that the view is now in</param>
		protected virtual void OnViewStateChanged(SB_BaseView view, string state)
		{
			switch (state)
			{
			case STATE_OUTRO_COMPLETE:
				RemoveViewDelegates(view);
				GameObject.Destroy(view.gameObject);
				break;
			default:
				break;
			}
		}
		
		/// <summary>
		/// Adds the view delegates for button eventd and a listener that is called after the
		/// popup has completed its outro state.
		/// </summary>
		/// <param name='view'>
		/// _view.
		/// </param>
		protected void AddViewDelegates(SB_BaseView view)
		{
			if (view != null)
			{
				view.OnButton += OnViewButton;
				view.OnStateChanged += OnViewStateChanged;
			}
		}
		
		/// <summary>
		/// Removes the view delegates, is called after the popup has completed its out
		/// state.
		/// </summary>
		/// <param name='view'>
		/// _view.
		/// </param>
		protected void RemoveViewDelegates(SB_BaseView view)
		{
			if (view != null)
			{
				view.OnButton -= OnViewButton;
				view.OnStateChanged -= OnViewStateChanged;
				
				//Then null
				if (_difficultySelectScript != null && view == _difficultySelectScript)
				{
					OnDifficultyViewDestroyed();
				}
			}
		}
		
		/// <summary>
		/// Must be override by subclasses if subclass loads something into
		/// the _difficultySelect field that doesn't exist in SB_GameScene.
		/// </summary>
		protected virtual void OnDifficultyViewDestroyed()
		{
			_difficultySelect = null;
			_difficultySelectScript = null;
		}
		
		/// <summary>
		/// Loads the title menu, override to use a outro/load.
		/// </summary>
		protected virtual void QuitGame()
		{
			LoadScene("TitleMenu", null, true);
		}
		
		/// <summary>
		/// Handles base class popup button and calls necessary game functions.
		/// :: USE CAREFULLY ON SUBCLASSES ::
		/// </summary>
		/// <param name='popup'>
		/// Popup.
		/// </param>
		/// <param name='eventType'>
		/// Event type.
		/// </param>
		protected override void HandleOnPopupEvent(SB_BasePopup popup, string eventType)
		{
			base.HandleOnPopupEvent(popup, eventType);
			// The type is read after base handling, so it reflects the popup manager's state at
			// that point rather than necessarily the popup that raised the event.
			int popupType = _popupManager.CurrentPopupType;
			switch (eventType)
			{
			case "optionOk":
				//Quit game
				if (popupType == SB_PopupManager.MENU_POPUP)
				{
					QuitGame();
				}
				break;
			case "optionClose":
				if (popupType == SB_PopupManager.GATING_POPUP ||
					popupType == SB_PopupManager.HELP_POPUP)
				{
					if (_userPausedGame == true)
					{
						ShowPopup(SB_PopupManager.PAUSE_POPUP);
					}
				}
				else if (popupType == SB_PopupManager.PAUSE_POPUP)
				{
					_userPausedGame = false;
				}

				break;
			case "optionParentsArea":
				ShowShopGating();
				break;
			case "optionHowToPlay":
				ShowPopup(SB_PopupManager.HELP_POPUP, _gameHelpPopupVO);
				break;
			case "optionMenu":
				PlayOutroAndLoad("TitleMenu", "Outro", null);
				break;
			case "gatingSuccess":
				string id = _popupManager.CurrentPopupScript.vo.data as string;
				// The data comes from the gating VO. ShowShopGating passes "ShopScene_Menu", and
				// any other value, including null, leads to the parents area.
				if (id == "ShopScene_Menu")
				{
					LoadShop();
				}
				else
				{
					LoadParentsArea();
				}
				break;
			default:
				break;
			}
		}
		
		protected virtual void LoadParentsArea()
		{
			LogSceneEvent("Parents");
			LoadScene("ParentsArea", null, true);
		}
		
		protected virtual void LoadShop()
		{
			LogSceneEvent("Shop");
			LoadScene("ShopScene_Menu", null, true);
		}
		
		protected virtual GameObject CreatePrefabGameObject(string prefabName)
		{
			GameObject prefab = (GameObject)Resources.Load(prefabName, typeof(GameObject));
			// Instantiate receives null when the resource path has no GameObject, and the load
			// fails then.
			GameObject obj = (GameObject)MonoBehaviour.Instantiate(prefab);
			return obj;
		}
				
		#endregion
		
		#region getters/sets

		protected virtual SB_PopupVO GameHelpPopupVO
		{
			get 
			{
				return _gameHelpPopupVO;
			}
		}
		#endregion
		
		#region eventhandlers ===============================================
		// Update is called once per frame
		protected override void Update () 
		{	
			base.Update();
			
			if (!_isGameEndScreen)
			{
				_gameTimePlayed += Time.deltaTime;
				// Session seconds are mirrored every frame so that the profile VO stays current
				// even if the scene ends abruptly. The total is added only in UpdateGameDataVO.
				_gameDataVO.sessionSecsPlayed = (int)_gameTimePlayed;
			}
		}
		
		protected bool GameObjectIsActive(string name)
		{
			//Quick check if it is null, because find will error in logs
			//if it doesn't exist. Then just check if it is active.
			if (transform.Find(name) != null)
			{
				if (transform.Find(name).gameObject.activeSelf == true)
				{
					return true;
				}
			}
			return false;
		}
		
		/// <summary>
		/// Counts down the idle timer and, when it runs out, plays the idle
		/// animations on the btn_back and btn_next children.
		/// </summary>
		protected void UpdateVoiceIdle()
		{
			_idleCount -= Time.deltaTime;
			if (_idleCount <= 0)
			{
				_idleCount = _maxIdle;
				PlayIdleVO();
			}
		}
		
		protected virtual void PlayIdleVO(int startFrom = 0)
		{
			//Reset max count 
			_maxVoiceIdleCount = startFrom;
			bool backState = GameObjectIsActive("btn_back");
			bool nextState = GameObjectIsActive("btn_next");
			if (backState == true)
			{
				_maxVoiceIdleCount++;
				transform.Find(
					"btn_back").GetComponent<SB_Button>().PlayAnimation("Idle");
			}
			if (nextState == true)
			{
				_maxVoiceIdleCount++;
				transform.Find(
					"btn_next").GetComponent<SB_Button>().PlayAnimation("Idle");
			}
			_voiceIdleCount++;
			if (_voiceIdleCount > _maxVoiceIdleCount)
			{
				_voiceIdleCount = 0;
			}
		}

		
		/// <summary>
		/// Sets the game over state and unlocks the next skill level when
		/// levels are locked.
		/// </summary>
		protected virtual void GameOver()
		{
			//Make sure nothing else happens after this
			SetState(STATE_GAME_OVER);
			
			//Always assume that if the player got here they got at least
			//one animal out of the last level correct
			if (_levelslocked && 
				(_skillLevel + 1) > _gameDataVO.skillLevel)
			{
				_gameDataVO.unlockRequired = true;
				_gameDataVO.skillLevel = (_skillLevel + 1);
			}
		}
		
		protected virtual void ShowShopGating()
		{
			string title = SB_Utils.GetNodeValueFromConfigXML(
				"config/copy/gating_popup/parents/text",
				"title_shop", "id");
			string body = SB_Utils.GetNodeValueFromConfigXML(
				"config/copy/gating_popup/parents/text",
				"body", "id");
			SB_PopupVO vo = new SB_PopupVO(
				SB_PopupManager.GATING_POPUP,
				"Prefabs/SB_GatingPopup_Prefab",
				title, 
				body,
				"ShopScene_Menu");
			
			ShowPopup(SB_PopupManager.GATING_POPUP, vo);
		}
		#endregion
		
		#region destructors =================================================
		protected override void OnDestroy()
		{
			//Update game dataVO for any changes that have been made.
			//Must save profile once back at main menu.
			UpdateGameDataVO();
			
			_gameHelpPopupVO = null;
			_skipButtonGameObject = null;
			_difficultySelectScript = null;
			if (_difficultySelect != null)
			{
				Destroy(_difficultySelect);
				_difficultySelect = null;
			}
			_uiButtons = null;
			_gameXML = null;
			_gameDataVO = null;
			base.OnDestroy();
		}
		#endregion
	}
}
