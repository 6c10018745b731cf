using UnityEngine;

namespace ValnoNor.WebView {
	/// <summary>
	/// Sits on the object tagged "WebView" and owns the UniWebView there, if any: the view is
	/// hidden and removed when the handler goes (the parents' area destroys it on leaving).
	/// </summary>
	public class SB_WebViewHandler : MonoBehaviour {
		void OnDestroy() {
			UniWebView webView = GetComponent<UniWebView>();
			if( webView != null ) {
				webView.Hide();
				Destroy( webView );
			}
		}
	}
}
