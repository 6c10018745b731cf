using System.IO;
using System.Threading;
using System.Xml;
using UnityEngine;

namespace ValnoNor.InAppPurchasing.Shop
{
	/// <summary>
	/// Lazily created singleton for the shop: it fetches the shop's catalogue
	/// (SHOP_ASSETS_PATH + locale + "/shop.xml") on first use. Nothing is sold here: no purchase is
	/// made, so shop packs stay locked.
	/// </summary>
	public class SB_IAPManager
	{
		public const string CATALOGUE_FILE = "shop.xml";

		private static SB_IAPManager _instance = null;
		public static SB_IAPManager instance {
			get {
				if(_instance == null)
				{
					_instance = new SB_IAPManager();
				}
				return _instance;
			}
		}

		private bool _requested = false;
		private XmlDocument _catalogue;
		private SB_ShopConfig _shopConfig;

		/// <summary>
		/// Null while the catalogue can't be had; without network it is asked for again next time.
		/// </summary>
		public SB_ShopConfig ShopConfig
		{
			get {
				LoadCatalogue();
				return _shopConfig;
			}
		}

		public XmlDocument Catalogue
		{
			get {
				LoadCatalogue();
				return _catalogue;
			}
		}

		/// <summary>
		/// The menus read the catalogue while they are built, so the download is waited for.
		/// </summary>
		private void LoadCatalogue()
		{
			if(_requested || Application.internetReachability == NetworkReachability.NotReachable)
			{
				return;
			}
			_requested = true;

			WWW www = new WWW(SB_Globals.SHOP_ASSETS_PATH + SB_Globals.LOCALE_STRING + "/" + CATALOGUE_FILE);
			while(!www.isDone)
			{
				Thread.Sleep(10);
			}
			if(!string.IsNullOrEmpty(www.error))
			{
				Debug.LogError("[SB_IAPManager] Can't load the shop catalogue: " + www.error);
				return;
			}

			XmlDocument xml = new XmlDocument();
			xml.XmlResolver = null;
			xml.Load(new MemoryStream(www.bytes));
			_shopConfig = new SB_ShopConfig(xml.SelectSingleNode("shop/config"));
			_catalogue = xml;
		}
	}
}
