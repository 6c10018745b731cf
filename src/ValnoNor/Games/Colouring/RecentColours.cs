/*
 * Keeps a horizontal strip of at most ten recently used colours, newest first, in a scrollable
 * menu. Start finds the Menu and Bounds children and hooks item release. One frame later the
 * shadows are placed and the default palette from the config XML is pushed in; after another frame
 * the first colour is selected. Add moves a colour to the front and rebuilds every menu item from
 * the list. ToXMLString and FromXMLString save and restore the list as comma-separated hex.
 */
using ValnoNor.UI.ScrollableMenu;
using ValnoNor.Utils;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml;

using UnityEngine;


namespace ValnoNor.Games.Colouring
{
    public class RecentColours : MonoBehaviour
    {
        public const int MAX_ITEMS = 10;

        protected UI.ScrollableMenu.SB_ScrollableMenu _menu;
        /// <summary>
        /// Colours with index 0 newest; the menu is rebuilt from this list on every Add, so the
        /// list is the source of truth.
        /// </summary>
        protected ArrayList _items = new ArrayList();
        protected ValnoNor.UI.SB_Bounds _bounds;

        /// <summary>
        /// Invoked both for a tapped item and for SelectItemAt.
        /// </summary>
        public Action<RecentColoursMenuItem> OnReleaseCallback;

        void Start()
        {
            GetMenu();
            _menu.OnReleaseCallback = HandleOnMenuItemReleased;

            _bounds = transform.Find("Bounds").GetComponent<ValnoNor.UI.SB_Bounds>();

            StartCoroutine(WaitThenInit());
        }

        private UI.ScrollableMenu.SB_ScrollableMenu GetMenu()
        {
            if (_menu == null)
            {
                _menu = transform.Find("Menu").GetComponent<UI.ScrollableMenu.SB_ScrollableMenu>();                
            }

            return _menu;
        }

        IEnumerator WaitThenInit()
        {
            yield return new WaitForEndOfFrame();

            Transform shadowLeft = transform.Find("shadow-left");
            Transform shadowRight = transform.Find("shadow-right");

            // Places the shadows on the left and right bound edges at mid-height, using the
            // _bounds set in Start.
            shadowLeft.position = new Vector2(_bounds.Left, _bounds.Center.y);
            shadowRight.position = new Vector2(_bounds.Right, _bounds.Center.y);

            XmlNodeList palettesList = SB_Globals.CONFIG_XML.GetNodeList("config/palettes/default");
            // Each colour of every default palette goes through Add in listed order, so the last
            // listed colour ends up first. With more than ten colours, only the last ten remain.
            foreach (XmlElement node in palettesList)
            {
                string colours = node.SelectSingleNode("colours").InnerText;
                string[] coloursArr = colours.Split(',');
                for (int i = 0; i < coloursArr.Length; i++)
                {
                    Color colour = SB_Utils.HexToColour(coloursArr[i]);
                    Add(colour);
                }
            }

            yield return new WaitForEndOfFrame();
            StartCoroutine(WaitThenSelectDefaultColour());
        }

        public void Enable()
        {
            GetMenu().Enable();
        }

        public void Disable()
        {
            GetMenu().Disable();
        }

        void Update()
        {
        }

        /// <summary>
        /// Needs _menu from Start. Example: [red, green, blue] plus green gives [green, red, blue].
        /// A full list of ten plus a new colour drops index 9 first. Matching uses Color equality,
        /// so close but unequal values count as different colours.
        /// </summary>
        public RecentColoursMenuItem Add(Color colour)
        {
            // All items are removed and recreated on each Add, and the new ones start unselected
            // because props default to selected false.
            _menu.RemoveAllItems();

            //remove Color if already in list

            if (_items.Contains(colour))
            {
                _items.Remove(colour);
            }
            else
            {
                //remove end Color if limit is hit
                if (_items.Count >= MAX_ITEMS)
                {
                    _items.RemoveAt(MAX_ITEMS - 1);
                }
            }

            //Add colour here
            _items.Insert(0, colour);

            //and store firstItem
            RecentColoursMenuItem firstItem = null;
                        
            for (int i = 0; i < _items.Count; i++)
            {
                Color itemColour = (Color)_items[i];

                RecentColoursMenuItemProperties props = new RecentColoursMenuItemProperties
                {
                    colour = itemColour
                };

                //create a menu item                
                GameObject template = transform.Find("ScrollableMenuItem").gameObject;
                // The child named ScrollableMenuItem serves as the template and is cloned once per
                // colour.
                GameObject clone = (GameObject)GameObject.Instantiate(template);
                RecentColoursMenuItem menuItem = clone.transform.GetComponent<RecentColoursMenuItem>();
                menuItem.Init(props);
                _menu.AddItem(menuItem);

                if(firstItem == null)
                {
                    firstItem = menuItem;
                }
            }

            _menu.ScrollToNormalisedPosition(UI.ScrollableMenu.SB_ScrollableMenu.MENU_POSITION_LEFT);

            // The first item built shows the colour just added, since that colour was inserted at
            // index 0.
            return firstItem;
        }

        public void DeselectAll()
        {
            for(int i = 0; i < _menu.Items.Count; i++)
            {
                RecentColoursMenuItem item = (RecentColoursMenuItem)_menu.Items[i];
                item.Selected = false;
            }
        }

        /// <summary>
        /// Marks item n selected and fires the callback without deselecting the others. Returns
        /// null when there is no menu or n is past the end.
        /// </summary>
        public RecentColoursMenuItem SelectItemAt(int n)
        {
            if(_menu != null && n < _menu.Items.Count)
            {
                RecentColoursMenuItem item = (RecentColoursMenuItem)_menu.Items[n];
                item.Selected = true;
                if(OnReleaseCallback != null)
                {
                    OnReleaseCallback(item);
                }
                return item;
            }
            return null;
        }

        /// <summary>
        /// Adds a single item without touching _items or rebuilding, then moves the content to the
        /// top position.
        /// </summary>
        protected virtual RecentColoursMenuItem CreateMenuItem(RecentColoursMenuItemProperties props)
        {
            GameObject template = transform.Find("ScrollableMenuItem").gameObject;

            GameObject clone = (GameObject)GameObject.Instantiate(template);
            RecentColoursMenuItem menuItem = clone.transform.GetComponent<RecentColoursMenuItem>();
            menuItem.Init(props);
            _menu.AddItem(menuItem);

            _menu.SetContentsNormalisedPosition(UI.ScrollableMenu.SB_ScrollableMenu.MENU_POSITION_TOP);

            return menuItem;
        }

        protected virtual void HandleOnMenuItemReleased(SB_ScrollableMenuItem menuItem)
        {
            DeselectAll();

            RecentColoursMenuItem recentColourMenuItem = (RecentColoursMenuItem)menuItem;
            recentColourMenuItem.Selected = true;

            // If the tapped item lies within 20 units of a bound edge, the content scrolls by 30%
            // of the bounds width to show more of that side; e.g. a width of 500 scrolls 150.
            Vector2 itemPosition = recentColourMenuItem.GetComponent<RectTransform>().position;
            float edgeMargin = 20f;
            float scrollAmount = _bounds.Width * 0.3f;
            if (itemPosition.x < _bounds.Left + edgeMargin)
            {
                float target = _menu.ContentHolderRectTransform.anchoredPosition.x + scrollAmount;
                _menu.HorizontalScrollTo(target);
            }
            else if (itemPosition.x > _bounds.Right - edgeMargin)
            {
                float target = _menu.ContentHolderRectTransform.anchoredPosition.x - scrollAmount;
                _menu.HorizontalScrollTo(target);
            }
            
            Sound.SB_SoundManager.instance.PlaySound("Audio/SFX/UI/SndPickup", 0.5f);            

            if (OnReleaseCallback != null)
            {                
                OnReleaseCallback(recentColourMenuItem);
            }
        }

        /// <summary>
        /// An index past the end gives white instead of throwing.
        /// </summary>
        public Color GetColourAt(int n)
        {
            if (_items != null && n < _items.Count )
            {
                return (Color)_items[n];
            }
            return Color.white;
        }

        protected void Log(string msg)
        {
            Debug.LogWarning("[" + GetType() + "] " + msg);
        }

        #region Save/Load
        /// <summary>
        /// Expects only the comma-separated hex list, not the tagged string ToXMLString returns.
        /// Adding in reverse keeps the saved order: "A,B,C" adds C, then B, then A, giving [A, B,
        /// C]. Existing colours stay behind them within the ten-item limit.
        /// </summary>
        public void FromXMLString(string str)
        {
            string[] colours = str.Split(',');
            for (int i = colours.Length - 1; i > -1; i--)
            {
                Color colour = SB_Utils.HexToColour(colours[i]);
                Add(colour);
            }
			StartCoroutine (WaitThenSelectDefaultColour ());
        }

		//Make sure that we apply the first colour
		IEnumerator WaitThenSelectDefaultColour()
		{
			// Selection is deferred to the end of the frame, so SelectItemAt and its callback act
			// on the items built during that frame.
			yield return new WaitForEndOfFrame();
			SelectItemAt(0);

			StopCoroutine(WaitThenSelectDefaultColour());

		}

        /// <summary>
        /// Writes index 0 first, e.g. [A, B] gives &lt;colours&gt;A,B&lt;/colours&gt;; an empty
        /// list gives &lt;colours&gt;&lt;/colours&gt;.
        /// </summary>
        public string ToXMLString()
        {
            string xml = "<colours>";
            if (_items != null && _items.Count > 0)
            {
                for (int i = 0; i < _items.Count; i++)
                {
                    Color colour = (Color)_items[i];
                    if (i > 0)
                    {
                        xml += ",";
                    }
                    xml += SB_Utils.ColourToHex(colour);
                }
            }
            xml += "</colours>";
            return xml;
        }
        #endregion

        protected virtual void OnDestroy()
        {
            // Unhooks the release handler before dropping the menu reference.
            _menu.OnReleaseCallback = null;
            _menu = null;
        }
    }
}
