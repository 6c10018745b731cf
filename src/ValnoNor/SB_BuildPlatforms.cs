namespace ValnoNor
{
	/// <summary>
	/// The stores a build is made for; its int value goes to web pages as "pl".
	/// </summary>
	public enum SB_BuildPlatforms
	{
		iOS,
		GooglePlay,
		Amazon,
		Samsung
	}
}
