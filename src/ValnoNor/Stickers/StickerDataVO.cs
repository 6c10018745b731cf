namespace ValnoNor.Stickers
{
	public class StickerDataVO
	{
		public int id;
		/// <summary>The sticker's sprite name.</summary>
		public string name;
		public bool enabled;
	}
}
