using System.Xml;

namespace ValnoNor.InAppPurchasing.Shop
{
	/// <summary>
	/// The shop's settings from the &lt;config&gt; element of its catalogue.
	/// </summary>
	public class SB_ShopConfig
	{
		/// <summary>
		/// Folder of the pack images on the shop server, under the locale and above the platform.
		/// </summary>
		public string ShopImagePath;

		public SB_ShopConfig(XmlNode config)
		{
			ShopImagePath = config.SelectSingleNode("image_path").InnerText;
		}
	}
}
