/*
 * Builds a swipeable colour palette from the palette entries in the config XML and reports the
 * colour the user taps. Show and Hide only start animator states. The swipe menu is switched on
 * and unpaused in AnimEvent_MenuOn and switched off in AnimEvent_MenuOff, which are reached from
 * animation events, and both also raise OnMenuShowing. A tap raises OnColourChange and hides the
 * menu, and so does a press outside its bounds. SetupMenu in Start relies on the child references
 * that Awake looks up.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Xml;
using ValnoNor.UI.SwipeMenu;
using ValnoNor.Utils;

namespace ValnoNor.Colouring
{
	public class ColourMenu : MonoBehaviour
	{
		/// <summary>
		/// Animator state names; ToggleMenu checks the two Idle states, which are the resting
		/// states between transitions.
		/// </summary>
		const string ANIM_OFF = "Off";
		const string ANIM_IDLE_OFF = "IdleOff";
		const string ANIM_ON = "On";
		const string ANIM_IDLE_ON = "IdleOn";
		
		public const int PAGESET_SOLID_COLOURS = 0;
		
		private Animator _animator;
		private SwipeMenu _menu;
		private Transform _menuItemTrans;
		private ArrayList _pageSetIds;
		private ArrayList _menuTitlesArr = new ArrayList();
		private Text _menuTitle;
		private Color _selectedColour = Color.white;
		
		public bool IsShowing;
		public System.Action<Color> OnColourChange;
		public System.Action<bool> OnMenuShowing;
		
		//---------------------------
		// Lifecycle ----
		//---------------------------
		
		private void Awake ()
		{
			_animator = GetComponent<Animator>();
			_menu = transform.Find("SwipeMenu").GetComponent<SwipeMenu>();
			_menuItemTrans = transform.Find("SwipeMenu/SwipeMenuItem");
			_menuTitle = transform.Find("SwipeMenu/title/label").GetComponent<Text>();
			_menuTitle.text = string.Empty;
		}

		private void Start ()
		{
			// The menu is built and its callbacks are wired, then it is left disabled and paused
			// until AnimEvent_MenuOn enables it.
			SetupMenu();
			AddListeners();

			_menu.Enable(false);
			_menu.Paused = true;
		}
		
		//---------------------------
		// Functions ----
		//---------------------------
		
		/*
		 * Desc - Set the ColourMenu in ON mode
		 */
		public void Show ()
		{
			_animator.Play(ANIM_ON);
		}
		
		/*
		 * Desc - Set the ColourMenu in OFF Mode
		 */
		public void Hide ()
		{
			_animator.Play(ANIM_OFF);
		}

		/*
		 * Desc - Enables the swipe menu
		 */
		public void Enable ()
		{
			_menu.Enable(true);
			_menu.Paused = false;
		}
		
		/*
		 * Desc - Disables the swipe menu
		 */
		public void Disable ()
		{
			_menu.Enable(false);
			_menu.Paused = true;
		}
		
		/*
		 * Desc - toggles the colour menu ON and OFF
		 */
		public void ToggleMenu ()
		{
			// Only acts while layer 0 rests in an idle state, so a toggle during the On or Off
			// transition does nothing.
			AnimatorStateInfo info = _animator.GetCurrentAnimatorStateInfo (0);
			
			if (info.IsName (ANIM_IDLE_OFF))
			{
				Show ();
			}
			else if (info.IsName (ANIM_IDLE_ON))
			{
				Hide ();
			}
		}
		
		/// <summary>
		/// Each palette node becomes one page set, numbered from 0 in document order. Its title is
		/// stored at the same index in _menuTitlesArr so HandlePageSetChanged can look it up by
		/// page-set number. The colours text is split on commas into one cloned menu item per
		/// entry, so three comma-separated codes give three items.
		/// </summary>
		private void SetupMenu ()
		{
			_menuTitlesArr = new ArrayList();
			_pageSetIds = new ArrayList();
			int pageSet = 0;
			
			XmlNodeList paletteNodes = SB_Globals.CONFIG_XML.GetNodeList ("config/palettes/palette");
			foreach (XmlElement palette in paletteNodes)
			{
				string pageSetTitle = palette.SelectSingleNode("name").InnerText;
				string coloursStr = palette.SelectSingleNode("colours").InnerText;
				string[] coloursArr = coloursStr.Split(',');
				
				_menuTitlesArr.Add(pageSetTitle);

				ArrayList menuItemList = new ArrayList();
				for (int i = 0; i < coloursArr.Length; ++i)
				{
					GameObject go = (GameObject)Instantiate (_menuItemTrans.gameObject);
					ColourMenuItem item = go.GetComponent<ColourMenuItem>();
					item.Colour = coloursArr[i].HexToColour();
					
					menuItemList.Add (item);
				}
				_menu.AddPageSet (menuItemList, new Vector2(6,5), new Vector2(45,45), pageSet);
				_pageSetIds.Add(pageSet);
				++pageSet;
			}
			
			// Shows the first palette's title, so the config must hold at least one palette
			// because index 0 is read.
			HandlePageSetChanged (0);
		}
		
		private void AddListeners()
		{
			// Plain assignment replaces any handler already set on the menu.
			_menu.OnPageSetChanged = HandlePageSetChanged;
			_menu.OnHandleTap = HandleMenuTap;
			_menu.OnPressedOutsideBounds = HandlePressedOutsideBounds;
		}
		
		private void RemoveListeners()
		{
			_menu.OnPageSetChanged = null;
			_menu.OnHandleTap = null;
			_menu.OnPressedOutsideBounds = null;
		}
		
		private void HandleMenuTap (SwipeMenuItem menuItem)
		{
			// The cast holds because SetupMenu fills the menu only with ColourMenuItem clones.
			ColourMenuItem colourMenuItem = (ColourMenuItem)menuItem;
			
			if(OnColourChange != null) OnColourChange (colourMenuItem.Colour);

			Hide();
		}
		
		private void HandlePageSetChanged (int pageSet)
		{
			_menuTitle.text = (string)_menuTitlesArr[pageSet];
		}
		
		private void HandlePressedOutsideBounds (bool val)
		{
			if (val) 
			{
				Hide();
			}
		}
		
		protected void warn( object msg )
		{
		}
		
		protected void error( object msg )
		{
		}

		//---------------------------
		// Animation Events ----
		//---------------------------

		public void AnimEvent_MenuOn ()
		{
			// The menu becomes interactive only here, when the On animation raises its event, and
			// not when Show is called.
			IsShowing = true;
			
			_menu.Enable(true);
			_menu.Paused = false;
			_menu.ShowArrows();

			if(OnMenuShowing != null) OnMenuShowing(true);
		}
		
		public void AnimEvent_MenuOff ()
		{
			IsShowing = false;
			_menu.Enable(false);
			_menu.Paused = true;
			if(OnMenuShowing != null) OnMenuShowing(false);
		}
		
		private void OnDestroy ()
		{
			// Listeners are cleared first so the menu stops calling back into this component.
			RemoveListeners ();
			
			 _animator = null;
			 _menu = null;
			 _menuItemTrans = null;
			 _pageSetIds = null;
			
			OnColourChange = null;
			OnMenuShowing = null;
		}
	}
}
