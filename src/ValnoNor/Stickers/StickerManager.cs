using System.Xml;
using ValnoNor.User;

namespace ValnoNor.Stickers
{
	/// <summary>
	/// Lazily created singleton over config's stickers (config/stickers/sticker: id, name,
	/// enabled) and the profile's collected ones.
	/// </summary>
	public class StickerManager
	{
		private static StickerManager _instance;
		public static StickerManager instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new StickerManager();
				}
				return _instance;
			}
		}

		/// <summary>
		/// An id config has no sticker of (such as the 0 of a game with no stickers) gives a vo that is
		/// not enabled, as callers read it unchecked.
		/// </summary>
		public StickerDataVO GetSticker(int id)
		{
			XmlElement node = (XmlElement)SB_Globals.CONFIG_XML.GetNode("config/stickers/sticker", "id", id.ToString());
			StickerDataVO vo = new StickerDataVO();
			if (node == null)
			{
				return vo;
			}
			vo.name = node.GetAttribute("name");
			vo.enabled = bool.Parse(node.GetAttribute("enabled"));
			return vo;
		}

		/// <summary>
		/// Adds id to the profile's comma list of collected stickers and saves the profile.
		/// </summary>
		public void CollectSticker(int id)
		{
			SB_ProfileVO profile = SB_UserProfileManager.instance.CurrentProfile;
			profile.collectedStickers += "," + id;
			SB_UserProfileManager.instance.SaveProfileData(profile);
		}
	}
}
