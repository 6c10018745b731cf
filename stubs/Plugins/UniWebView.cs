// Stands in for the UniWebView plug-in's web view component. No native view is shown: Load reads the
// page (file:// from disk, file:///android_asset/X from Application.dataPath + "/assets/X", http(s)
// with a real GET, kept in a cache until CleanCache) and raises OnLoadComplete; the messages a page
// would send come from the player's "web MESSAGE" command through ReceiveMessage. The plug-in's
// UniWebViewMessage and UniWebViewEdgeInsets are in src/UniWebView_old.cs.
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UniWebView : MonoBehaviour
{
	public delegate void LoadCompleteDelegate(UniWebView webView, bool success, string errorMessage);
	public delegate void ReceivedMessageDelegate(UniWebView webView, UniWebViewMessage message);
	public delegate bool WebViewShouldCloseDelegate(UniWebView webView);

	private const string ASSET_URL = "file:///android_asset/";
	private static readonly Dictionary<string, string> _cache = new Dictionary<string, string>();

	public string url;

	public event LoadCompleteDelegate OnLoadComplete;
	public event ReceivedMessageDelegate OnReceivedMessage;
	public event WebViewShouldCloseDelegate OnWebViewShouldClose;

	public bool Shown { get; private set; }

	/// <summary>Reads the page at url; OnLoadComplete is raised when it has been read (never within this call).</summary>
	public void Load()
	{
		StartCoroutine(DoLoad(url));
	}

	private IEnumerator DoLoad(string pageUrl)
	{
		string address = pageUrl ?? string.Empty, text, error = null;
		bool web = address.StartsWith("http://") || address.StartsWith("https://");
		if (address.StartsWith(ASSET_URL))
			address = "file://" + Application.dataPath + "/assets/" + address.Substring(ASSET_URL.Length);
		if (!web)
			address = address.Split('?', '#')[0];
		if (web && _cache.TryGetValue(address, out text))
		{
			yield return null;
		}
		else
		{
			WWW www = new WWW(address);
			yield return www;
			error = www.error;
			text = string.IsNullOrEmpty(error) ? www.text : null;
			if (web && text != null)
				_cache[address] = text;
		}
		bool ok = text != null;
		Debug.Log(ok ? "UniWebView: loaded " + pageUrl + " (" + text.Length + " chars)" : "UniWebView: failed to load " + pageUrl + ": " + error);
		if (OnLoadComplete != null)
			OnLoadComplete(this, ok, ok ? null : error);
	}

	public void Show()
	{
		Shown = true;
		Debug.Log("UniWebView: show " + url);
	}

	public void Hide()
	{
		Shown = false;
		Debug.Log("UniWebView: hide " + url);
	}

	public void CleanCache()
	{
		_cache.Clear();
		Debug.Log("UniWebView: cache cleaned");
	}

	/// <summary>No cookie jar is kept, so there is nothing to remove beyond saying so.</summary>
	public void CleanCookie(string key = null)
	{
		Debug.Log("UniWebView: cookies cleaned" + (key == null ? string.Empty : " for " + key));
	}

	/// <summary>A message from the page (a "scheme://path?a=b" url), as the player's web command sends it.</summary>
	public void ReceiveMessage(string rawMessage)
	{
		UniWebViewMessage message = new UniWebViewMessage(rawMessage);
		Debug.Log("UniWebView: message " + rawMessage);
		if (OnReceivedMessage != null)
			OnReceivedMessage(this, message);
	}

	/// <summary>Android's back key closes a shown view unless OnWebViewShouldClose answers false.</summary>
	void Update()
	{
		if (!Shown || !Input.GetKeyUp(KeyCode.Escape))
			return;
		if (OnWebViewShouldClose == null || OnWebViewShouldClose(this))
		{
			Hide();
			Destroy(this);
		}
	}
}
