/*
 * A plain data bag that the menu scenes fill and pass to CreateMenuItem and that ColouringMenuItem
 * reads in Init; the strings default to empty so Init can test the title length.
 */
using UnityEngine;

namespace ValnoNor.Games.Colouring.Menus {
    public class ColouringMenuItemProperties {
        public string creationId = string.Empty;
        public string creationFolder = string.Empty;
        public string id = string.Empty;
        public string title = string.Empty;
        public string imgPath = string.Empty;
        public Color colour;
        public object data;
        public bool itemUnlocked;
        public bool isSBDrawing = false;

        /// <summary>
        /// Leaves out data and itemUnlocked.
        /// </summary>
        public override string ToString() {
            string s = "creationId: " + creationId;
            s+=", creationFolder: "+creationFolder;
            s+=", id: "+id;
            s+=", title: "+title;
            s+=", imgPath: "+imgPath;
            s+=", colour: "+colour;
            s+=", isSBDrawing: "+isSBDrawing;
            return s;
        }
    }
}
