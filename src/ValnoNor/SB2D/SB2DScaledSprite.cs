namespace ValnoNor.SB2D
{
	/// <summary>
	/// SB2DSprite made by SB2DSpriteMaker for display, shown at the platform's scale.
	/// </summary>
	public class SB2DScaledSprite : SB2DSprite
	{
		public void LoadImage(string url)
		{
			Load(url, false);
		}
	}
}
