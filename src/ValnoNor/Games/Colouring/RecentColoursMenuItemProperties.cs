/*
 * Data given to a menu item's Init; the item keeps this instance and stores its selection in it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Games.Colouring
{
    public class RecentColoursMenuItemProperties
    {
        public string id = string.Empty;
        public object data = null;
        public Color colour;
        public bool selected = false;
    }
}
