using System.Xml;

namespace ValnoNor.InAppPurchasing.Local
{
	/// <summary>
	/// One asset of a pack, read from its node in the pack XML, e.g.
	/// &lt;asset id="doctors_01" assetName="default_pack/doctors_01.png" priority="1" locked="false"/&gt;.
	/// </summary>
	public abstract class SB_PackAsset
	{
		public string id = string.Empty;
		public string assetName = string.Empty;
		public int priority = 0;
		public bool locked = false;

		/// <summary>
		/// The location of the asset's file.
		/// </summary>
		public abstract string FileName { get; }

		/// <summary>
		/// Each attribute is optional and keeps its default when absent; a bad number or boolean
		/// throws from Parse.
		/// </summary>
		public virtual void ParseXML(XmlNode xmlNode)
		{
			XmlNode attr = xmlNode.Attributes.GetNamedItem("id");
			if(attr != null)
			{
				id = attr.Value;
			}
			attr = xmlNode.Attributes.GetNamedItem("assetName");
			if(attr != null)
			{
				assetName = attr.Value;
			}
			attr = xmlNode.Attributes.GetNamedItem("priority");
			if(attr != null)
			{
				priority = int.Parse(attr.Value);
			}
			attr = xmlNode.Attributes.GetNamedItem("locked");
			if(attr != null)
			{
				locked = bool.Parse(attr.Value);
			}
		}

		public override string ToString()
		{
			return "id: " + id + ", assetName: " + assetName + ", priority: " + priority;
		}
	}
}
