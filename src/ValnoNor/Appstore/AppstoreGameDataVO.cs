namespace ValnoNor.Appstore {

    /**
        * VO that holds information for a given game on the Appstore; once the data it holds
        * is gone the only way to get the data back is to re-enter it again.
        */
    public class AppstoreGameDataVO {
        
        /// <summary>
        /// the app ID of the game from the Apple "developer" website which is passed in ==> MANDATORY
        /// </summary>
        private int _appID = 0;

        /// <summary>
        /// the campaign token from the affiliate web: https://affiliate.itunes.apple.com ==> OPTIONAL
        /// </summary>
        private string _campaignToken = string.Empty;

        /// <summary>
        /// the affiliate id from the affiliate web: https://affiliate.itunes.apple.com  ==> OPTIONAL
        /// </summary>
        private string _affiliateToken = string.Empty;

        /// <summary>
        /// the provider token from the affiliate web: https://affiliate.itunes.apple.com  ==> OPTIONAL
        /// </summary>
        private string _providerToken = string.Empty;

        /// <summary>
        /// The constructor needs to be passed in the appID; the remaining tokens are optional;
        /// </summary>		
        public AppstoreGameDataVO(int appID, string campaignToken = "", string affiliateToken = "", string providerToken = ""){
            // Values are stored as given with no checks. A zero appID or a null token is kept as
            // it is.
            _appID = appID;
            _campaignToken = campaignToken;
            _affiliateToken = affiliateToken;
            _providerToken = providerToken;
        }

        /// <summary>
        /// the app id
        /// </summary>
        public int appID {
            get {
                return _appID;
            }
        }

        /// <summary>
        /// the campaign token
        /// </summary>
        public string campaignToken {
            get {
                return _campaignToken;
            }
        }

        /// <summary>
        /// the affiliate token
        /// </summary>
        public string affiliateToken {
            get {
                return _affiliateToken;
            }
        }

        /// <summary>
        /// the provider token
        /// </summary>
        public string providerToken {
            get {
                return _providerToken;
            }
        }

        /// <summary>
        /// the string object that holds the gameData
        /// </summary>
        public override string ToString() {

            string r = "appID: " + appID.ToString()
                        + ", campaignToken: " + campaignToken
                        + ", affiliateToken: " + affiliateToken
                        + ", providerToken: " + providerToken;

            return r;
        }

    }

}
