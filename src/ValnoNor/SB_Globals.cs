using System;
using System.IO;
using System.Xml;
using UnityEngine;
using ValnoNor.Data;

namespace ValnoNor
{
	/// <summary>
	/// App-wide settings: the platform and options SB_BuildSettings publishes on Awake, the config
	/// reader and what is taken from config.xml (read on first use, then kept).
	/// </summary>
	public static class SB_Globals
	{
		public const string SHOP_PATH_VARIABLE = "PLAYER_SHOP_PATH";

		public static SB_BuildPlatforms PLATFORM_ID = SB_BuildPlatforms.GooglePlay;
		public static SB_BuildOptions BUILD_OPTIONS = new SB_BuildOptions();
		public static SB_XML_Parser CONFIG_XML = new SB_XML_Parser();

		public static string LOCALE_STRING = "en";
		/// <summary>Sent to web pages as "loc"; 1 is English.</summary>
		public static int LOCALE_ID = 1;

		private static string[] _gameOrder;
		private static string[,] _packCodes;

		/// <summary>
		/// Scene names of the games in play order, from config/games/game's "scene".
		/// </summary>
		public static string[] GAME_ORDER
		{
			get
			{
				if (_gameOrder == null)
				{
					XmlNodeList games = CONFIG_XML.GetNodeList("config/games/game");
					_gameOrder = new string[games.Count];
					for (int i = 0; i < games.Count; i++)
					{
						_gameOrder[i] = CONFIG_XML.GetNodeAttribute(games[i], "scene");
					}
				}
				return _gameOrder;
			}
		}

		/// <summary>
		/// Rows of {pack id, code} from config/packcodes/code; config ships none.
		/// </summary>
		public static string[,] PACK_CODES
		{
			get
			{
				if (_packCodes == null)
				{
					XmlNodeList codes = CONFIG_XML.GetNodeList("config/packcodes/code");
					_packCodes = new string[codes.Count, 2];
					for (int i = 0; i < codes.Count; i++)
					{
						_packCodes[i, 0] = CONFIG_XML.GetNodeAttribute(codes[i], "pack");
						_packCodes[i, 1] = CONFIG_XML.GetNodeAttribute(codes[i], "value");
					}
				}
				return _packCodes;
			}
			set { _packCodes = value; }
		}

		/// <summary>
		/// Base url of the shop server's files, ending with "/": the folder (or url) in
		/// PLAYER_SHOP_PATH when set, else the stand-in folder stubs/shop beside src/.
		/// </summary>
		public static string SHOP_ASSETS_PATH
		{
			get
			{
				string path = Environment.GetEnvironmentVariable(SHOP_PATH_VARIABLE);
				if (string.IsNullOrEmpty(path))
				{
					path = Application.dataPath + "/../stubs/shop";
				}
				if (path.IndexOf("://") < 0)
				{
					path = "file://" + Path.GetFullPath(path).Replace("\\", "/");
				}
				return path.EndsWith("/") ? path : path + "/";
			}
		}
	}
}
