using System.Collections;
using System.Xml;

namespace ValnoNor.InAppPurchasing.Local
{
	/// <summary>
	/// Contents of one pack, built from its pack XML; subclasses read their own sections in Init.
	/// </summary>
	public class SB_PackContents
	{
		protected XmlDocument _xml;

		protected virtual void Init(XmlDocument xml)
		{
			_xml = xml;
		}

		/// <summary>
		/// Adds an SB_PackAsset to arr for each node found at assetPath, in document order.
		/// </summary>
		protected virtual void SetupPackAssets(string assetPath, ArrayList arr)
		{
			foreach(XmlNode node in _xml.SelectNodes(assetPath))
			{
				SB_PackAsset packAsset = new SB_PackAsset();
				packAsset.ParseXML(node);
				arr.Add(packAsset);
			}
		}
	}
}
