using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using ValnoNor.Games.Common.VO;
using ValnoNor.Utils;

namespace ValnoNor.User
{
	/// <summary>
	/// Lazily created singleton keeping the one profile, "user1", in profile.xml inside its folder
	/// under persistentDataPath (its picture, if custom, beside it as profile_pic.png).
	/// </summary>
	public class SB_UserProfileManager
	{
		public const string PROFILE_ID = "user1";
		public const string PROFILE_FILE = "profile.xml";
		public const string PICTURE_FILE = "profile_pic.png";

		private static SB_UserProfileManager _instance;
		public static SB_UserProfileManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new SB_UserProfileManager();
				}
				return _instance;
			}
		}

		private SB_ProfileVO _profile;
		private string _loadedFolder;

		/// <summary>
		/// Ends with a separator, so callers join names straight on.
		/// </summary>
		public string CurrentProfileFolder
		{
			// Trailing separators are trimmed so exactly one comes before PROFILE_ID: ".../data/"
			// and ".../data" both give ".../data/user1/".
			get { return Application.persistentDataPath.TrimEnd('/', '\\') + "/" + PROFILE_ID + "/"; }
		}

		/// <summary>
		/// Read from disk on first use, and again when the data folder has changed.
		/// </summary>
		public SB_ProfileVO CurrentProfile
		{
			get
			{
				// When the folder changes the profile is read again and unsaved edits to the old
				// one are dropped.
				if (_profile == null || _loadedFolder != CurrentProfileFolder)
				{
					LoadProfile();
				}
				return _profile;
			}
		}

		public bool PackIsUnlocked(int packId)
		{
			return CurrentProfile.unlockedPacks.Contains(packId);
		}

		public void UnlockPack(int packId)
		{
			// Checking first keeps each id once and skips the write when nothing changes.
			if (!PackIsUnlocked(packId))
			{
				CurrentProfile.unlockedPacks.Add(packId);
				SaveProfileData(CurrentProfile);
			}
		}

		public void ResetPacks()
		{
			CurrentProfile.unlockedPacks.Clear();
			SaveProfileData(CurrentProfile);
		}

		/// <summary>
		/// Makes vo the current profile and writes it.
		/// </summary>
		public void SaveProfileData(SB_ProfileVO vo)
		{
			// Any vo becomes the current profile, so a new object can be saved in place of the
			// loaded one.
			_profile = vo;
			_loadedFolder = CurrentProfileFolder;
			// Created first, as WriteAllText fails on a missing folder; nothing happens when it
			// exists.
			Directory.CreateDirectory(_loadedFolder);

			XmlDocument doc = new XmlDocument();
			XmlElement root = doc.CreateElement("profile");
			doc.AppendChild(root);
			root.SetAttribute("name", vo.name);
			root.SetAttribute("avatarId", vo.avatarId);
			root.SetAttribute("collectedStickers", vo.collectedStickers);
			// Ids joined as "3,7"; an empty list writes an empty attribute, which LoadProfile
			// reads back as no packs.
			root.SetAttribute("unlockedPacks", string.Join(",", vo.unlockedPacks));
			foreach (GameDataVO game in vo.gameData)
			{
				XmlElement node = doc.CreateElement("game");
				node.SetAttribute("id", game.id.ToString());
				// bool.ToString gives "True" or "False", which bool.Parse reads back.
				node.SetAttribute("hasBeenPlayed", game.hasBeenPlayed.ToString());
				node.SetAttribute("sessionSecsPlayed", game.sessionSecsPlayed.ToString());
				node.SetAttribute("totalSecsPlayed", game.totalSecsPlayed.ToString());
				node.SetAttribute("numberOfPlays", game.numberOfPlays.ToString());
				node.SetAttribute("skillLevel", game.skillLevel.ToString());
				node.SetAttribute("unlockRequired", game.unlockRequired.ToString());
				root.AppendChild(node);
			}
			File.WriteAllText(_loadedFolder + PROFILE_FILE, doc.BeautifyXML());
			if (vo.customProfilePic != null)
			{
				File.WriteAllBytes(_loadedFolder + PICTURE_FILE, vo.customProfilePic.EncodeToPNG());
			}
		}

		/// <summary>
		/// The saved profile, or a new one; either way with one GameDataVO per game in config.
		/// </summary>
		private void LoadProfile()
		{
			_loadedFolder = CurrentProfileFolder;
			_profile = new SB_ProfileVO();
			// The config name stands only when no file exists; a saved name replaces it even when
			// empty.
			_profile.name = SB_Utils.GetNodeValueFromConfigXML("config/copy/profile/text", "default_name", "id");
			string file = _loadedFolder + PROFILE_FILE;
			if (File.Exists(file))
			{
				XmlDocument doc = new XmlDocument();
				// A null resolver stops Load from fetching any external DTD or entity the file
				// names.
				doc.XmlResolver = null;
				doc.Load(file);
				XmlElement root = doc.DocumentElement;
				_profile.name = root.GetAttribute("name");
				_profile.avatarId = root.GetAttribute("avatarId");
				// An empty attribute keeps NO_STICKERS, so the list still starts with an entry
				// that parses.
				if (root.GetAttribute("collectedStickers").Length > 0)
				{
					_profile.collectedStickers = root.GetAttribute("collectedStickers");
				}
				// RemoveEmptyEntries lets an empty attribute mean no packs; any entry that is not
				// a number throws.
				foreach (string pack in root.GetAttribute("unlockedPacks").Split(new char[]{','}, System.StringSplitOptions.RemoveEmptyEntries))
				{
					_profile.unlockedPacks.Add(int.Parse(pack));
				}
				foreach (XmlElement node in root.SelectNodes("game"))
				{
					// Every attribute must be present and valid: a missing one reads as empty, its
					// Parse throws and the whole load fails.
					GameDataVO game = new GameDataVO(int.Parse(node.GetAttribute("id")));
					game.hasBeenPlayed = bool.Parse(node.GetAttribute("hasBeenPlayed"));
					game.sessionSecsPlayed = int.Parse(node.GetAttribute("sessionSecsPlayed"));
					game.totalSecsPlayed = int.Parse(node.GetAttribute("totalSecsPlayed"));
					game.numberOfPlays = int.Parse(node.GetAttribute("numberOfPlays"));
					game.skillLevel = int.Parse(node.GetAttribute("skillLevel"));
					game.unlockRequired = bool.Parse(node.GetAttribute("unlockRequired"));
					_profile.gameData.Add(game);
				}
				if (File.Exists(_loadedFolder + PICTURE_FILE))
				{
					// The 2x2 size is only a start; LoadImage resizes the texture to the PNG's own
					// size.
					_profile.customProfilePic = new Texture2D(2, 2);
					_profile.customProfilePic.LoadImage(File.ReadAllBytes(_loadedFolder + PICTURE_FILE));
				}
			}
			// Games added to config since the save get a fresh entry; saved games config no longer
			// lists are kept.
			foreach (XmlNode gameNode in SB_Globals.CONFIG_XML.GetNodeList("config/games/game"))
			{
				int id = int.Parse(SB_Globals.CONFIG_XML.GetNodeAttribute(gameNode, "id"));
				if (!_profile.gameData.Exists(g => g.id == id))
				{
					_profile.gameData.Add(new GameDataVO(id));
				}
			}
		}
	}
}
