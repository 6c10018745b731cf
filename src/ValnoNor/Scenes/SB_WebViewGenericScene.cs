using UnityEngine;
using System;
using System.Globalization;
using ValnoNor.Base;
using ValnoNor.Sound;
using ValnoNor.Utils;
using ValnoNor.UI;
using ValnoNor.History;
using ValnoNor.Data;
using ValnoNor.Appstore;
using ValnoNor.Controls;

namespace ValnoNor.Scenes {
	/// <summary>
	/// Scene that shows a UniWebView page named by the scene config and returns to the previous
	/// scene when the page asks to close.
	/// </summary>
	public class SB_WebViewGenericScene: SB_BaseScene {
		private const string WEBVEW_EXPIRY_KEY = "WebviewExpiryDate";
		
		private UniWebView _webView;

		private string _url;
		private string _offlineUrl = string.Empty;
		private string _sceneName = string.Empty;

		public SB_WebViewGenericScene() {}

		virtual protected void Awake() {
			if( transform.Find("bottom_black_bar") != null ) {
				transform.Find("bottom_black_bar").gameObject.SetActive(true);
			}
		}
		
		protected override void Start() {
			if( SCENE_CONFIG_OBJECT != null ) {
				if( SCENE_CONFIG_OBJECT.GetValue( "name" ) != null ) {
					_sceneName = (string)SCENE_CONFIG_OBJECT.GetValue( "name" );
				} else {
					_sceneName = Application.loadedLevelName;
				}
				
				if( SCENE_CONFIG_OBJECT.GetValue( "url" ) != null ) {
					_url = (string)SCENE_CONFIG_OBJECT.GetValue( "url" );
				}
				
				if( SCENE_CONFIG_OBJECT.GetValue( "url_offline" ) != null ) {
					_offlineUrl = (string)SCENE_CONFIG_OBJECT.GetValue( "url_offline" );
				}

				// Platform and locale are appended as extra query parameters, so the configured
				// url is expected to already hold a "?"; with no config object, _url stays null
				// and this step is skipped.
				string additionalInfo = "&pl=" + (int)SB_Globals.PLATFORM_ID + "&loc=" + SB_Globals.LOCALE_ID;
				
				_url += additionalInfo;
			}
			
			// The config fields are read before base.Start() so they are set before the base scene
			// runs.
			base.Start();
			
			GameObject wvObject = GameObject.FindGameObjectWithTag( "WebView" );
			_webView = wvObject.GetComponent<UniWebView>();
			_webView.Show();
			
			// The cache check runs before any URL is loaded so a cleared cache applies to this
			// load.
			CacheClearCheck();
			
			// The bundled page is the default; it is replaced by the online url only when a
			// network is reachable.
			_webView.url = "file:///android_asset/" + _offlineUrl;
			
			//check for a connection before loading webview
			if( Application.internetReachability != NetworkReachability.NotReachable ) {
				_webView.url = _url;
			}
			
			_webView.Load();
			
			// Handlers are attached after Load(); the shown code does not bear out whether an
			// early completion could be missed.
			AddWebViewDelegates();
		}

		public override string GetSceneTrackingName() {
			return _sceneName;
		}

		private void AddWebViewDelegates() {
			_webView.OnReceivedMessage += OnReceivedMessage;
			_webView.OnLoadComplete += OnLoadComplete;
			_webView.OnWebViewShouldClose += OnWebViewShouldClose;
		}
		
		private void RemoveWebViewDelegates() {
			_webView.OnReceivedMessage -= OnReceivedMessage;
			_webView.OnLoadComplete -= OnLoadComplete;
			_webView.OnWebViewShouldClose -= OnWebViewShouldClose;
		}

		/// <summary>
		/// On a failed load the view is hidden and all handlers are detached, so a later "close"
		/// message is no longer handled here.
		/// </summary>
		private void OnLoadComplete( UniWebView webView, bool success, string errorMessage ) {
			if( !success ) {
				RemoveWebViewDelegates();
				webView.Hide();
				return;
			}
			
			webView.Show();
		}
		
		/// <summary>
		/// Pages talk to the app through UniWebView messages: "close" leaves the scene and
		/// "exitlink" opens the url argument.
		/// </summary>
		private void OnReceivedMessage( UniWebView webView, UniWebViewMessage message ) {
			if( string.Equals( message.path, "close" ) ) {
				webView.Hide();
				UnityEngine.Object.Destroy( webView );
				
				WebViewClosed();
			} else if( string.Equals( message.path, "exitlink" ) ) {
				string url = message.args[ "url" ];
				
				string appID = string.Empty;
				string countryCode = string.Empty;
				string bID = string.Empty;
				string amzn = string.Empty;
				string appName = string.Empty;

				// Every store field above is empty, so this branch never runs and each exitlink
				// opens as a web url.
				if( appID.Length > 0 && countryCode.Length > 0 ) {
					if( appName == string.Empty ) {
						appName = appID; // just in case
					}
					LogSceneEvent("OpenLink_NativeAppstore | ct:" + countryCode + " | app:" + appName );
					
					AppstoreGameDataVO gameVO = new AppstoreGameDataVO( int.Parse(appID), countryCode, bID, amzn );
					AppstoreHandler.instance.openAppInStore( gameVO );
				} else { // if no app_id (url is in args) then its a web url
					if( SB_Globals.PLATFORM_ID == SB_BuildPlatforms.Amazon ) {
						url = SB_Utils.ParseAmazonStoreLink( url );
					}
					
					LogSceneEvent("OpenLink_" + url );
					
					Application.OpenURL( url );
				}
			}
		}
		
		/// <summary>
		/// Returning false keeps UniWebView from closing the view itself; the scene change takes
		/// over.
		/// </summary>
		private bool OnWebViewShouldClose( UniWebView webView ) {
			WebViewClosed();
			return false;
		}
		
		private void WebViewClosed() {
			// Passing true to GetPreviousItem goes back one step in the scene history.
			string sceneName = SB_SceneHistory.instance.GetPreviousItem( true );
			LoadScene( sceneName, null, true );
		}
		
		/// <summary>
		/// The cache and cookies are cleared at most once per day, with the next expiry kept in
		/// PlayerPrefs as a local-time string in the invariant culture.
		/// </summary>
		private void CacheClearCheck() {
			// read from prefs, get string, if empty reset to 24 hours ago.
			// if time now is > saved time then clear cache then reset to 24 hours from now.
			
			// read
			string expiryString = PlayerPrefs.GetString( WEBVEW_EXPIRY_KEY );
			
			DateTime nowTime = DateTime.Now;
			
			// With no saved value the expiry is one day in the past, so the first run always
			// clears.
			DateTime expiryTime = nowTime.AddDays( -1 );  // set it 24 hours ago as default.
			if( expiryString.Length > 0 ) {
				// A string that does not read (one written in another culture by an earlier
				// version) gives DateTime.MinValue, so the cache is cleared and the date rewritten.
				DateTime.TryParse( expiryString, CultureInfo.InvariantCulture, DateTimeStyles.None, out expiryTime );
			}
			
			if( nowTime > expiryTime ) {
				_webView.CleanCache();
				_webView.CleanCookie( null );
				
				// For example, a clear at 10:00 stores 10:00 the next day, and no clear happens
				// until after that time.
				expiryTime = nowTime.AddDays( 1 );
				// write
				PlayerPrefs.SetString( WEBVEW_EXPIRY_KEY, expiryTime.ToString( CultureInfo.InvariantCulture ) );
			}
		}
		
		/// <summary>
		/// Handlers are detached before the view is destroyed so no callback reaches this destroyed
		/// scene.
		/// </summary>
		protected override void OnDestroy() {
			RemoveWebViewDelegates();
			
			UnityEngine.Object.Destroy( _webView );
			_webView = null;
			base.OnDestroy();
		}
	}
}
