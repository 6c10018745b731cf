using UnityEngine;
using System;
using System.Xml;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using ValnoNor;
using ValnoNor.Data;
using ValnoNor.MelmeVio.Games.Colouring;
using ValnoNor.InAppPurchasing.Local;

/// <summary>
/// Lazily created singleton that installs the bundled default pack, tracks when all pack XMLs have
/// loaded and answers asset-list requests, queuing them until loading finishes.
/// </summary>
public class MelmeVioColouringPackManager
{
	private const string FUNC_GET_PACK_ASSET_LIST = "GetPackAssetList";
	private const string DEFAULT_PACK_LOCATION = "/Packs/default_pack/default_pack_2x.zip";
	private const string PACK_XML_VERSION_CHECK_KEY = "MelmeVioColouringXMLPackVersion";
	
	private bool _XMLsLoaded = false;
	private bool _unzipping = false;
	private ArrayList _onXMLLoadedCallbackQueue = new ArrayList();
	
	public MelmeVioColouringPackManager ()
	{
		//put any calls here which need to be made once and can complete before any other calls
		SB_LocalPackManager.instance.LoadAllPackXMLs(OnAllPackXMLsLoaded);
	}
	
	private static MelmeVioColouringPackManager _instance = null;
	public static MelmeVioColouringPackManager instance {
		//singleton instance
		get {
			if(_instance == null)
			{
				_instance = new MelmeVioColouringPackManager();
			}
			return _instance;
		}
	}
	
	public bool DefaultPackInstalled()
	{		
		string assetFolder = ValnoNor.InAppPurchasing.Shop.SB_ShopUtils.GetLocalAssetDirectoryPath();
		string default_pack_xml = assetFolder + "/xml/" + SB_Globals.LOCALE_STRING + "/default_pack.xml";
		if(!System.IO.Directory.Exists(assetFolder) || !System.IO.File.Exists(default_pack_xml))
		{
			return false;
		}
	
		// An unzip still in progress counts as not installed, even if an older default_pack.xml is
		// already on disk.
		if(this._unzipping) {
			return false;
		}
		
		return true;
	}
	
	public bool CheckDefaultPackInstalled(MonoBehaviour monobehaviour)
	{
		// if !install folder for default pack exists or if you have updated the bundle 
		// if the bundle version has been updated, force the default pack install again
		if(!DefaultPackInstalled() || MelmeVioColouringPackVersionChecker.HasPackVersionChanged())
		{
			//url of the pre-bundled default pack, read as a file in the editor and off Android
			string url = "file://" + Application.streamingAssetsPath + DEFAULT_PACK_LOCATION;
			
			// hard-coded for Android, where the streaming assets sit inside the apk
			if(Application.platform == RuntimePlatform.Android) {
				url = "jar:file://" + Application.dataPath + "!/assets/Packs/default_pack/default_pack_2x.zip";
			}
			
			//unzip the image to the downloads folder
			monobehaviour.StartCoroutine(DoUnzipDefaultPack(url));
			// False means an install has been started, not that it failed; the XMLs are reloaded
			// when the coroutine ends.
			return false;
		}
		
		return true;
	}
	
	private string DefaultPackZipPath()
	{
		return Application.persistentDataPath + "/" + "default_pack.zip";
	}
	
	/// <summary>
	/// Copies the zip into persistentDataPath with WWW, unzips it there, then reloads every pack
	/// XML; _unzipping stays true until the reload has been requested.
	/// </summary>
	private IEnumerator DoUnzipDefaultPack(string filePath)
	{
		_unzipping = true;
		WWW www = new WWW(filePath);
		yield return www;
		if(string.IsNullOrEmpty(www.error))
		{
			System.IO.File.WriteAllBytes(DefaultPackZipPath(), www.bytes);
			// Unzip reads the copy at DefaultPackZipPath, so the bytes must be written first; the
			// copy is deleted in OnAllPackXMLsLoaded.
			ZipUtil.Unzip(DefaultPackZipPath(), Application.persistentDataPath);
		}
		else
		{
			  error ("ZIP FILE LOADED ERRRRRRRRRRRROR");
		}
		// Waits three frames after unzipping before the XMLs are reloaded.
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		yield return new WaitForEndOfFrame();
		
		// On a load error nothing is unzipped, but the XMLs are still reloaded and _unzipping is
		// still cleared.
		SB_LocalPackManager.instance.LoadAllPackXMLs(OnAllPackXMLsLoaded);
		_unzipping = false;
	}
	
	private void OnAllPackXMLsLoaded(bool success)
	{
		//delete the temp default_pack.zip file once all the XMLs have loaded
		if(System.IO.File.Exists(DefaultPackZipPath()))
		{
			// Runs on every load callback, successful or not, so the temporary zip never stays
			// after a load attempt.
			System.IO.File.Delete(DefaultPackZipPath());
		}
		
		if(success)
		{
			//mark all XML's as loaded
			_XMLsLoaded = true;
			//now make any queued calls
			ProcessQueuedCalls();
			
		}
		else
		{
			warn("***************************************************");
			error("Failed to load one or more pack xml files!!!");
			warn("***************************************************");
		}
	}
	
	/// <summary>
	/// Only calls named FUNC_GET_PACK_ASSET_LIST are replayed; the queue is cleared afterwards even
	/// for unknown names.
	/// </summary>
	private void ProcessQueuedCalls()
	{
		foreach(MelmeVioColouringPackManagerQueuedCall q in _onXMLLoadedCallbackQueue)
		{
			if(q.function == FUNC_GET_PACK_ASSET_LIST)
			{
				GetPackAssetList(q.assetType, q.callback, q.filterById);
			}
		}
		_onXMLLoadedCallbackQueue.Clear();
	}
	
	public void GetPackAsset (MelmeVioColouringAssetType assetType, string file, Action<List<MelmeVioPackAsset>> callback){
		GetPackAssetList(assetType, callback, file);
	}

	/// <summary>
	/// Synchronous version: does not wait for the XMLs, so before they load it returns whatever the
	/// local pack manager already has.
	/// </summary>
	public List<MelmeVioPackAsset> GetPackAssetList(MelmeVioColouringAssetType assetType, string assetFilterByID = "")
	{
		return DoGetPackAssetList(assetType, assetFilterByID);
	}
	
	/// <summary>
	/// Before the XMLs load, the call is queued and a load is requested; each such call asks for a
	/// load again.
	/// </summary>
	public void GetPackAssetList(MelmeVioColouringAssetType assetType, Action<List<MelmeVioPackAsset>> callback, string assetFilterByID = "")
	{
		//if xml hasn't loaded, put these calls on the queue.  When the XML has loaded, this function will be called again.
		if(!_XMLsLoaded) 
		{
			//queue up this function for the next the XML files have finished loading
			MelmeVioColouringPackManagerQueuedCall q = new MelmeVioColouringPackManagerQueuedCall();
			q.function = FUNC_GET_PACK_ASSET_LIST;
			q.assetType = assetType;
			q.callback = callback;
			q.filterById = assetFilterByID;
			_onXMLLoadedCallbackQueue.Add(q);
			
			//make sure we started the loading process
			SB_LocalPackManager.instance.LoadAllPackXMLs(OnAllPackXMLsLoaded);
			return;
		}
		
		// A null callback makes the call a no-op once loaded, but it is still queued before that.
		if(callback != null)
		{
			callback(DoGetPackAssetList(assetType, assetFilterByID));
		}
	}
	
	/// <summary>
	/// Merges assets from every available pack, keyed by FileName, so a later pack replaces an
	/// earlier one with the same file; result is ordered by priority, highest first.
	/// </summary>
	private List<MelmeVioPackAsset> DoGetPackAssetList(MelmeVioColouringAssetType assetType, string assetFilterByID = "")
	{
		List<MelmeVioPackAsset> packAssets = new List<MelmeVioPackAsset>();
		KeyValueObject keyValueObj = new KeyValueObject();
		
		ArrayList ids = SB_LocalPackManager.instance.GetAllAvailablePackIDs();
		
		foreach(string packID in ids)
		{
			XmlDocument packXML = SB_LocalPackManager.instance.GetPackXML(packID);
			MelmeVioColouringPackContents pack = new MelmeVioColouringPackContents(packXML);
			
			ArrayList assets = new ArrayList();
			// SetupPackAssets types every pack asset Colouring, so only Colouring yields assets.
			if (assetType == MelmeVioColouringAssetType.Colouring)
				assets = pack.Colouring;
			
			
			foreach(MelmeVioPackAsset asset in assets)
			{
				
				//add it to the dictionary so duplicated by fileName will be removed
				bool matchingIdFilter = assetFilterByID.Length > 0  &&  asset.id.IndexOf(assetFilterByID) > -1;
				bool matchingNameFilter = assetFilterByID.Length > 0  &&  asset.assetName.IndexOf(assetFilterByID) > -1;
				if(assetFilterByID.Length == 0 || matchingIdFilter || matchingNameFilter)
				{
					keyValueObj.SetKeyValue(asset.FileName, asset);
				}
			}
		}
		
		//add all the IDs to a list
		foreach(string key in keyValueObj.Keys)
		{
			packAssets.Add((MelmeVioPackAsset)keyValueObj.GetValue(key));
		}
		
		//sort the results
		packAssets = packAssets.OrderByDescending(a => a.priority).ToList();
		return packAssets;
	}
	
	public MelmeVioColouringPackContents GetPackContents(string packID)
	{
		XmlDocument packXML = SB_LocalPackManager.instance.GetPackXML(packID);
		if(packXML != null)
		{
			MelmeVioColouringPackContents pack = new MelmeVioColouringPackContents(packXML);
			return pack;
		}
		return null;
	}
	
	/// <summary>
	/// Adds "c_" before the file name, e.g. "a/b/page1.png" becomes "a/b/c_page1.png"; with no
	/// slash the prefix goes at the start.
	/// </summary>
	public string GetCarouselImageFilename(string assetFilePath)
	{
		int pos = assetFilePath.LastIndexOf("/") + 1;
		if(pos < 0)
			pos = 0;
		return assetFilePath.Insert(pos, "c_");
	}
	
	private void log(string msg)
	{
		Debug.Log ("[MelmeVioColouringPackManager] " + msg);
	}
	
	private void warn(string msg)
	{
		Debug.LogWarning ("[MelmeVioColouringPackManager] " + msg);
	}
	
	private void error(string msg)
	{
		Debug.LogError ("[MelmeVioColouringPackManager] " + msg);
	}
	
}
