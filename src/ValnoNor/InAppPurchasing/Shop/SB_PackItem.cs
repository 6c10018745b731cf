using System.Xml;

namespace ValnoNor.InAppPurchasing.Shop
{
	/// <summary>
	/// A pack offered by the shop, read from its &lt;pack&gt; element in the shop's catalogue
	/// (id, title, image); the element is kept for subclasses that read more of it.
	/// </summary>
	public class SB_PackItem
	{
		public string packID;
		public string title;
		public string image;

		private XmlElement _xml;

		/// <summary>
		/// Throws if id, title or image is missing.
		/// </summary>
		public SB_PackItem(XmlElement xml)
		{
			_xml = xml;
			packID = xml.SelectSingleNode("id").InnerText;
			title = xml.SelectSingleNode("title").InnerText;
			image = xml.SelectSingleNode("image").InnerText;
		}

		public XmlElement Xml
		{
			get {
				return _xml;
			}
		}

		public override string ToString()
		{
			return "packID: " + packID + ", title: " + title + ", image: " + image;
		}
	}
}
