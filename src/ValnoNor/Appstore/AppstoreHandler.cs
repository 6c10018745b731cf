using UnityEngine;

namespace ValnoNor.Appstore {

    /// <summary>
    /// Opens a game's page in the store of the platform the build is for. The one caller
    /// (SB_WebViewGenericScene's exitlink) fills the VO's token slots with the country code, the
    /// bundle id and the Amazon ASIN, in that order.
    /// </summary>
    public class AppstoreHandler {

        private static AppstoreHandler _instance;

        public static AppstoreHandler instance {
            get {
                if (_instance == null) {
                    _instance = new AppstoreHandler();
                }
                return _instance;
            }
        }

        public void openAppInStore(AppstoreGameDataVO vo) {
            string url = StoreUrl(vo);
            Debug.Log("[AppstoreHandler] openAppInStore " + vo + " -> " + url);
            Application.OpenURL(url);
        }

        private string StoreUrl(AppstoreGameDataVO vo) {
            switch (SB_Globals.PLATFORM_ID) {
                case SB_BuildPlatforms.GooglePlay:
                    return "market://details?id=" + vo.affiliateToken;
                case SB_BuildPlatforms.Amazon:
                    return "amzn://apps/android?asin=" + vo.providerToken;
                case SB_BuildPlatforms.Samsung:
                    return "samsungapps://ProductDetail/" + vo.affiliateToken;
                default:
                    string country = vo.campaignToken.Length > 0 ? vo.campaignToken.ToLower() + "/" : string.Empty;
                    return "itms-apps://itunes.apple.com/" + country + "app/id" + vo.appID;
            }
        }
    }
}
