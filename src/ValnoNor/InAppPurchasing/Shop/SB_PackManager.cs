using System.Collections;
using System.Xml;

namespace ValnoNor.InAppPurchasing.Shop
{
	/// <summary>
	/// Lazily created singleton listing the packs of the shop's catalogue (shop/packs/pack), in
	/// catalogue order; empty while the catalogue can't be had.
	/// </summary>
	public class SB_PackManager
	{
		private static SB_PackManager _instance = null;
		public static SB_PackManager instance {
			get {
				if(_instance == null)
				{
					_instance = new SB_PackManager();
				}
				return _instance;
			}
		}

		private ArrayList _packItems;

		private ArrayList PackItems
		{
			get {
				if(_packItems == null)
				{
					XmlDocument catalogue = SB_IAPManager.instance.Catalogue;
					if(catalogue == null)
					{
						return new ArrayList();
					}
					_packItems = new ArrayList();
					foreach(XmlElement pack in catalogue.SelectNodes("shop/packs/pack"))
					{
						_packItems.Add(new SB_PackItem(pack));
					}
				}
				return _packItems;
			}
		}

		public int PackItemCount()
		{
			return PackItems.Count;
		}

		public SB_PackItem GetPackItemAtIndex(int index)
		{
			return (SB_PackItem)PackItems[index];
		}
	}
}
