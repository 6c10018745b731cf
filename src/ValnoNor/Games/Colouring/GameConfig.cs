/*
 * Shared constants and static mutable state for the colouring game: help prefab path, game ID, key
 * names, a user scene config object, a play counter and the drawing menu's items and title.
 */
using System.Collections;

namespace ValnoNor.Games.Colouring
{
    public class GameConfig
    {
        public const string HELP_POPUP_RESOURCE_NAME = "Games/DrawingBadge/DrawingBadge_GameHelp_Prefab";
        public const int GAME_ID = 2;

        public const string COLOURING_ID = "colourID";
        public const string COLOURING_PAGE = "colourPage";

        public static Data.KeyValueObject USER_SCENE_CONFIG_OBJECT = null;

        public static int NUMBER_OF_PLAYS = 0;

        public static ArrayList DRAWING_MENU_ITEMS = new ArrayList();
        public static string DRAWING_MENU_TITLE = string.Empty;
    }
}
