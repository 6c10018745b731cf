using System.Collections.Generic;
using UnityEngine;
using ValnoNor.Games.Common.VO;

namespace ValnoNor.User
{
	/// <summary>
	/// One user's profile, kept by SB_UserProfileManager.
	/// </summary>
	public class SB_ProfileVO
	{
		/// <summary>
		/// collectedStickers of a new profile: a comma list every entry of which must parse as an
		/// int, so it starts with -1, an id no sticker has.
		/// </summary>
		public const string NO_STICKERS = "-1";

		public string name = string.Empty;
		/// <summary>A sprite name, "custom" for customProfilePic, or empty.</summary>
		public string avatarId = string.Empty;
		public Texture2D customProfilePic;
		public string collectedStickers = NO_STICKERS;
		public List<GameDataVO> gameData = new List<GameDataVO>();
		public List<int> unlockedPacks = new List<int>();
	}
}
