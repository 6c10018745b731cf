namespace ValnoNor.Stickers
{
	public class StickerDataVO
	{
		/// <summary>The sticker's sprite name.</summary>
		public string name;
		public bool enabled;
	}
}
