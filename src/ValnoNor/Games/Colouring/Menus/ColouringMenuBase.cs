using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using ValnoNor.Base;
using ValnoNor.Colouring;
using ValnoNor.Controls;
using ValnoNor.Data;
using ValnoNor.InAppPurchasing.Shop;
using ValnoNor.Popups;
using ValnoNor.Sound;
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.Utils;

namespace ValnoNor.Games.Colouring.Menus
{
	/// <summary>
	/// Base for colouring picture menus. It lists items in a scrollable menu and routes each
	/// selection to a new drawing, to continue, reset, duplicate or delete, or to the cap alert.
	/// </summary>
	public class ColouringMenuBase : SB_BaseScene
	{
		public const string MENU_ITEMS_TITLE_KEY = "MenuItemsTitle";
		public const string MENU_ITEMS_KEY = "MenuItems";
		public const string MENU_ITEMS_UNLOCKED_KEY = "MenuItemsUnlocked";
		
		protected SB_ScrollableMenu _menu;
		protected ColouringMenuItem _selectedMenuItem;
		protected MelmeVioPackAsset _selectedPackAsset;
		protected BottomMenu _bottomMenu;
		protected bool _isEditingInspirationImage;
		protected Text _messageText;
		
		protected override void Awake()
		{
			base.Awake();
			_bottomMenu = transform.Find("BottomMenu").GetComponent<BottomMenu>();
		}
		
		protected override void Start ()
		{
			base.Start();
			
			_uiControls.ShowButtons(new List<string>{"ui_back_btn", "ui_parents_area_btn"});
			
			_menu = transform.Find("Canvas/Menu").GetComponent<SB_ScrollableMenu>();
			_messageText = transform.Find("Canvas/Message").GetComponent<Text>();
			
			ShowMessage(SB_Utils.GetNodeValueFromConfigXML("config/copy/menus/text", "loading", "id"));
			SB_SoundManager.instance.PlaySound("Audio/SFX/UI/SndPopup1", 0.1f, 7);
		}
		
		//-------------------------------------------------
		//
		//                 PUBLIC METHODS
		//
		//-------------------------------------------------
		
		protected override void Init ()
		{
			//load title
			Text titleTxt = transform.Find("title/label").GetComponent<Text>();
			
			string titleNodeVal = SB_Utils.GetNodeValueFromConfigXML("config/copy/colouring/text", "title", "id");
			titleTxt.text = SB_Utils.SanitizeString(titleNodeVal);
		}
		
		//creates a new menu item gameobject & adds it to the scrollable menu
		protected virtual ColouringMenuItem CreateMenuItem(ColouringMenuItemProperties props, bool isShopImage = false)
		{
			//create the menu item & initialise it with the given properties
			GameObject curTemplate = transform.Find("Canvas/ScrollableMenuItem").gameObject;
			GameObject newGo = (GameObject)Instantiate(curTemplate);
			
			ColouringMenuItem newMenuItem = newGo.transform.GetComponent<ColouringMenuItem>();
			newMenuItem.Init(props);
			
			//add the item to the menu
			_menu.AddItem(newMenuItem, -1);
			
			//reset menu scroll to top position
			_menu.SetContentsNormalisedPosition(SB_ScrollableMenu.MENU_POSITION_TOP);
			
			return newMenuItem;
		}
		
		//returns the local path of the menu item's image, or the relative path (ColouringMenuItem.LoadImage makes it a shop server url)
		protected string GetMenuItemImagePath(string imgPath)
		{
			//local device path
			string localPath = SB_ShopUtils.GetLocalShopDirectoryPath() + "/" + imgPath;
			
			//return the local path if the file exists
			if(System.IO.File.Exists(localPath))
			{
				return localPath;
			}
			
			return imgPath;
		}
		protected virtual void DoMenuScroll()
		{
			HideMessage();
			_menu.ScrollToNormalisedPosition(SB_ScrollableMenu.MENU_POSITION_BOTTOM, SB_ScrollableMenu.MENU_POSITION_TOP);
		}
		
		/// <summary>
		/// Waits then load menu thumbs.
		/// </summary>
		/// <returns>
		/// The then load menu thumbs.
		/// </returns>
		protected IEnumerator WaitThenLoadMenuThumbs()
		{
			// These short waits let the menu layout settle before scrolling and loading thumbs.
			// The release and removal callbacks are attached only afterwards, so items cannot be
			// selected while loading.
			yield return new WaitForSeconds(0.01f);
			
			HideMessage();
			
			_menu.ScrollRect.verticalNormalizedPosition = SB_ScrollableMenu.MENU_POSITION_TOP;
			
			yield return new WaitForSeconds(0.1f);
			_menu.LoadThumbs(3);
			
			_menu.OnReleaseCallback = HandleOnMenuItemReleased;
			_menu.OnItemRemovedCallback = HandleOnMenuItemRemoved;
			StopCoroutine (WaitThenLoadMenuThumbs ());
		}
		
		/// <summary>
		/// Raises the menu item released event.
		/// </summary>
		/// <param name='menuItem'>
		/// Menu item.
		/// </param>
		protected virtual void HandleOnMenuItemReleased(SB_ScrollableMenuItem menuItem)
		{
			// Taps are ignored while a popup is showing, so a release cannot start a second load
			// or open a popup under another one.
			if(_popupManager.PopupIsShowing)
			{
				return;
			}
			_selectedMenuItem = (ColouringMenuItem)menuItem;

			PlayButtonPressSound();
			if(_selectedMenuItem.Props.itemUnlocked)
			{
				//first check what asset this buttons uses, so we can trigger a game load event
				if(menuItem.data != null)
				{
					//cast selection to the correct type
					_selectedPackAsset = (MelmeVioPackAsset)menuItem.data;
					
					//name image file with a newly generated creation id
					if (_selectedMenuItem.Props.isSBDrawing == true)
					{
						// A new creation id is generated before the cap check, so it is produced
						// even when the alert is then shown instead.
						_selectedMenuItem.Props.creationId = DrawingManager.instance.GenerateUniqueName();
						
						if (MaxNumberOfCreationsReached() == true)
						{
							ShowMaxCreationsAlertPopup();
						}
						else
						{
							LoadColouringGame();
						}
					}
					else
					{
						System.IO.FileInfo tempInfo = 
							DrawingManager.instance.GetDrawingXML(_selectedMenuItem.Props.creationFolder);
						// An existing drawing XML means a saved drawing, so the options popup is
						// shown. The menu stays disabled until PopupClosed enables it again.
						if(tempInfo != null)
						{
							_menu.Disable();
							//show options for continue/restart/delete
							ShowContinueDrawingPopup();
						}
						else if (MaxNumberOfCreationsReached() == true)
						{
							ShowMaxCreationsAlertPopup();
						}
						else
						{
							LoadColouringGame();
						}
					}
					
				}
			}
			else
			{
				error ("ITEM IS LOCKED!! Take user to the shop??");
			}
		}
		
		protected virtual void ShowMaxCreationsAlertPopup()
		{
			string title = SB_Utils.GetNodeValueFromConfigXML("config/copy/max_drawings_alert_popup/text", "title", "id");
			string body = SB_Utils.GetNodeValueFromConfigXML("config/copy/max_drawings_alert_popup/text", "body", "id");
			title = SB_Utils.SanitizeString(title);
			body = SB_Utils.SanitizeString(body);
			SB_AlertPopupVO alertVO = new SB_AlertPopupVO(
				ColouringPopupManager.MAX_CREATIONS_ALERT_POPUP,
				"Prefabs/SB_AlertPopup_Prefab",
				title,
				body,
				false);
			
			ShowPopup(ColouringPopupManager.MAX_CREATIONS_ALERT_POPUP, alertVO);
			_menu.Disable();
		}
		
		protected virtual void ShowContinueDrawingPopup()
		{
			KeyValueObject options = null;
			// At the cap, duplicating is removed from the options, because it would create one
			// more drawing beyond the limit.
			if (MaxNumberOfCreationsReached() == true)
			{
				options = new KeyValueObject();
				System.Collections.ArrayList excludeOptions = new System.Collections.ArrayList();
				excludeOptions.Add("optionDuplicateDrawing");
				options.SetKeyValue("ExcludeOptions", excludeOptions);
			}
			
			SB_PopupVO vo = new SB_PopupVO(
				ColouringPopupManager.CONTINUE_DRAWING_POPUP,
				"Prefabs/SB_ContinueDrawingPopup_Prefab",
				string.Empty,
				string.Empty,
				options);
			
			ShowPopup(ColouringPopupManager.CONTINUE_DRAWING_POPUP, vo);
		}
		
		private bool MaxNumberOfCreationsReached()
		{
			// The cap is 100 user drawings. Reaching exactly 100 already blocks new ones.
			return DrawingManager.instance.GetNumberOfUserDrawings() >= 100;
		}
		
		/// <summary>
		/// Raises the menu item removed event.
		/// </summary>
		/// <param name='numItems'>
		/// The new number of items in the menu
		/// </param>
		protected virtual void HandleOnMenuItemRemoved(int numItems)
		{
			warn("HandleOnMenuItemRemoved() numItems: " + numItems);
		}
		
		//initialises and loads the colouring scene with the given load data
		protected virtual void LoadColouringGame(bool resetDrawing = false, bool createDuplicateDrawing = false)
		{
			KeyValueObject keyValObj = new KeyValueObject();
			
			//colouring game data
			ColouringGameData colGameData = new ColouringGameData();
			colGameData.CreationID = _selectedMenuItem.Props.creationId;
			colGameData.CreationFolder = _selectedMenuItem.Props.creationFolder;
			// This relies on _selectedPackAsset being set by the release handler. A selection
			// whose menu item has no data never gets here.
			colGameData.ImageID = _selectedPackAsset.id;
			colGameData.ImageFileName = _selectedPackAsset.assetName;
			
			//add colouring data to kvo & load colouring scene
			keyValObj.SetKeyValue("colouringGameData", colGameData);
			keyValObj.SetKeyValue("resetDrawing", resetDrawing);
			keyValObj.SetKeyValue("createDuplicateDrawing", createDuplicateDrawing);
			keyValObj.SetKeyValue("isEditingInspirationImage", _isEditingInspirationImage);
			
			LoadScene("ColouringGame", keyValObj, true);
		}
		
		//override popup event handler from base class
		protected override void HandleOnPopupEvent(SB_BasePopup popup, string eventType)
		{
			base.HandleOnPopupEvent(popup, eventType);
			
			//Dictionary of options logged with the scene event
			System.Collections.Generic.Dictionary<string, string>options =
				new System.Collections.Generic.Dictionary<string, string>();
			
			switch(eventType)
			{
			case "optionContinueDrawing":
				options.Add("Option", "ContinueDrawing");
				LoadColouringGame();
				break;
			case "optionResetDrawing":
				options.Add("Option", "ResetDrawing");
				LoadColouringGame(true, false);
				break;
			case "optionDuplicateDrawing":
				options.Add("Option", "DuplicateDrawing");
				LoadColouringGame(false, true);
				break;
			case "optionDeleteDrawing":
				options.Add("Option", "DeleteDrawing");
				DeleteSelectedDrawing();
				break;
			default:
				break;
			}
			
			// Only the four drawing options are logged, and other popup events pass through
			// without any log entry.
			if (options.ContainsKey("Option"))
			{
				LogSceneEvent("ContinueDrawingPopup", options);
			}
		}
		
		protected override void OnBtnHandler(SB_Button btn, string eventType)
		{
			base.OnBtnHandler(btn, eventType);
			if(eventType == "MouseUp")
			{
				PlayButtonPressSound();
				//switch on btn name
				switch(btn.name)
				{
				case "ui_parents_area_btn":
					KeyValueObject keyValObj = new KeyValueObject();
				
					//load scene
					LoadScene("ParentsArea", keyValObj, true);
					break;
				default:
					break;
				}
			}
		}
		
		protected virtual void DeleteSelectedDrawing()
		{
			DeleteDrawingFiles();
			
			_menu.RemoveItem(_selectedMenuItem);
		}
		
		protected void DeleteDrawingFiles()
		{
			//_selectedMenuItem.Props.creationFolder can either be the drawing folder, or shop purchase folder
			string creationFolder = _selectedMenuItem.Props.creationFolder;
			
			if(System.IO.Directory.Exists(creationFolder))
			{
				// This deletes the folder recursively, whether it is a drawing folder or a shop
				// purchase folder. If the folder is already gone, only the menu item is removed.
				System.IO.Directory.Delete(creationFolder, true);
			}
		}
		
		protected override void PopupClosed()
		{
			base.PopupClosed();
			_menu.Enable();
		}
		
		protected void ShowMessage(string txt)
		{
			if(_messageText != null)
			{
				_messageText.text = txt;
				_messageText.gameObject.SetActive(true);
			}
		}
		
		protected void HideMessage()
		{
			if(_messageText != null)
			{
				_messageText.gameObject.SetActive(false);
			}
		}
		
		//base class destroy
		protected override void OnDestroy()
		{
			//unsub from callbacks
			_menu.OnReleaseCallback = null;
			_menu.OnItemRemovedCallback = null;
			
			//now destroy
			_menu = null;
			_selectedMenuItem = null;
			base.OnDestroy();
		}
	}
}
