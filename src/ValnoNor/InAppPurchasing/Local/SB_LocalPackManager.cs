using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using UnityEngine;
using ValnoNor.InAppPurchasing.Shop;

namespace ValnoNor.InAppPurchasing.Local
{
	/// <summary>
	/// Lazily created singleton holding the XML of every pack installed in the local asset folder
	/// (xml/&lt;locale&gt;/&lt;packID&gt;.xml); a pack's ID is its file name.
	/// </summary>
	public class SB_LocalPackManager
	{
		private static SB_LocalPackManager _instance = null;
		public static SB_LocalPackManager instance {
			get {
				if(_instance == null)
				{
					_instance = new SB_LocalPackManager();
				}
				return _instance;
			}
		}

		private List<string> _packIDs = new List<string>();
		private Dictionary<string, XmlDocument> _packXMLs = new Dictionary<string, XmlDocument>();
		private bool _loaded = false;

		/// <summary>
		/// The packs already installed are read on the first question, so they are listed even when
		/// nothing has asked for a load yet.
		/// </summary>
		private void LoadIfNeeded()
		{
			if(!_loaded)
			{
				LoadAllPackXMLs(null);
			}
		}

		private string PackXMLFolder
		{
			get {
				return SB_ShopUtils.GetLocalAssetDirectoryPath() + "/xml/" + SB_Globals.LOCALE_STRING;
			}
		}

		/// <summary>
		/// Reads every pack XML again, replacing what was held, in file name order; the callback gets
		/// false when any file could not be read (the others are still kept). No folder means no packs.
		/// </summary>
		public void LoadAllPackXMLs(Action<bool> callback)
		{
			bool success = true;
			_loaded = true;
			_packIDs.Clear();
			_packXMLs.Clear();

			if(Directory.Exists(PackXMLFolder))
			{
				string[] files = Directory.GetFiles(PackXMLFolder, "*.xml");
				Array.Sort(files, StringComparer.Ordinal);
				foreach(string file in files)
				{
					try
					{
						XmlDocument xml = new XmlDocument();
						xml.XmlResolver = null;
						xml.Load(file);
						string packID = Path.GetFileNameWithoutExtension(file);
						_packIDs.Add(packID);
						_packXMLs[packID] = xml;
					}
					catch(Exception e)
					{
						Debug.LogError("[SB_LocalPackManager] Can't read pack xml " + file + ": " + e.Message);
						success = false;
					}
				}
			}

			if(callback != null)
			{
				callback(success);
			}
		}

		public ArrayList GetAllAvailablePackIDs()
		{
			LoadIfNeeded();
			return new ArrayList(_packIDs);
		}

		/// <summary>
		/// Null when no pack of that ID is installed.
		/// </summary>
		public XmlDocument GetPackXML(string packID)
		{
			LoadIfNeeded();
			XmlDocument xml;
			_packXMLs.TryGetValue(packID, out xml);
			return xml;
		}
	}
}
