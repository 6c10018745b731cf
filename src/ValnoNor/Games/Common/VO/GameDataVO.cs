namespace ValnoNor.Games.Common.VO
{
	/// <summary>
	/// What the profile keeps about one game of config: plays, time and the skill level reached.
	/// </summary>
	public class GameDataVO
	{
		public int id;
		public bool hasBeenPlayed;
		public int sessionSecsPlayed;
		public int totalSecsPlayed;
		public int numberOfPlays;
		/// <summary>The highest level unlocked (0 is the first).</summary>
		public int skillLevel;
		/// <summary>Set when skillLevel has just risen, so the difficulty select shows the unlock once.</summary>
		public bool unlockRequired;

		public GameDataVO(int id)
		{
			this.id = id;
		}
	}
}
