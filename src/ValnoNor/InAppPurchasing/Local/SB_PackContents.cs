using System.Collections;
using System.Xml;

namespace ValnoNor.InAppPurchasing.Local
{
	/// <summary>
	/// Contents of one pack, built from its pack XML; subclasses read their own sections in Init.
	/// </summary>
	public abstract class SB_PackContents
	{
		protected XmlDocument _xml;

		protected virtual void Init(XmlDocument xml)
		{
			_xml = xml;
		}

		/// <summary>
		/// Adds the subclass's pack asset to arr for each node found at assetPath.
		/// </summary>
		protected abstract void SetupPackAssets(string assetPath, ArrayList arr);
	}
}
