namespace ValnoNor.MelmeVio.Games.Colouring
{
	/// <summary>
	/// Kinds of pack asset; a pack XML's "subtype" attribute names one of them.
	/// </summary>
	public enum MelmeVioColouringAssetType
	{
		PACK_PAGE,
		Colouring
	}
}
