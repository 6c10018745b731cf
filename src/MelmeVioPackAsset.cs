using UnityEngine;
using System;
using System.Xml;
using ValnoNor.MelmeVio.Games.Colouring;
using ValnoNor.InAppPurchasing.Local;
using ValnoNor.InAppPurchasing.Shop;

public class MelmeVioPackAsset : SB_PackAsset
{	
	public MelmeVioColouringAssetType type;
	public MelmeVioColouringAssetType subtype;

	public float XPos = 0.0f;
	public float YPos = 0.0f;
	
	public string colourHex = string.Empty;
	public string titleText = string.Empty;
	public string bodyText = string.Empty;
	/// <summary>
	/// These defaults apply to any asset whose XML omits the matching attribute. For example, an
	/// asset with no font attributes gets a 40-point black body font that can shrink to 10, in an
	/// area 80% wide by 60% high.
	/// </summary>
	public string BodyFontPrefab = "TextAreaPrefab";
	public int BodyFontSize = 40;
	public int BodyFontMinSize = 10;
	public int BodyFontMaxSize = 40;
	public string BodyFontColourHex = "#000000";
	
	public float BodyFontWidthPercent = 0.80f;
	public float BodyFontHeightPercent = 0.60f;
	
	public override string FileName
	{
		get{
			return "file:///" + SB_ShopUtils.GetLocalAssetDirectoryPath() + "/" + assetName;
		}
	}
	
	public virtual string AudioImageFileName //needs to map to the image on the thumbnail for the sound pack
	{
		get{
			return "file:///" + SB_ShopUtils.GetLocalAssetDirectoryPath() + "/sounds/c_audio.png";
		}
	}
	
	public MelmeVioPackAsset()
	{
	}
	
	public override void ParseXML(XmlNode xmlNode)
	{	
		// The base fields are parsed first. Each attribute below is then applied only when it
		// exists on the node.
		base.ParseXML(xmlNode);
		if( xmlNode.Attributes.GetNamedItem("subtype") != null )
		{
			string typeString = xmlNode.Attributes.GetNamedItem("subtype").Value;
			// Enum.Parse is case-sensitive and throws ArgumentException when the text names no
			// MelmeVioColouringAssetType member. The type field itself is not set here.
			subtype = (MelmeVioColouringAssetType)Enum.Parse(typeof(MelmeVioColouringAssetType), typeString);
		}
		if( xmlNode.Attributes.GetNamedItem("fontPrefab") != null )
		{
			BodyFontPrefab = xmlNode.Attributes.GetNamedItem("fontPrefab").Value;
		}
		if( xmlNode.Attributes.GetNamedItem("fontColour") != null )
		{
			// Lowercased, so "#FF00AA" is stored as "#ff00aa".
			BodyFontColourHex = xmlNode.Attributes.GetNamedItem("fontColour").Value.ToLower();
		}
		if( xmlNode.Attributes.GetNamedItem("fontSize") != null )
		{
			// fontSize also caps the maximum size. For example, fontSize="30" gives a size of 30
			// and a max of 30, while the min stays 10 unless fontMinSize is given.
			BodyFontSize = int.Parse(xmlNode.Attributes.GetNamedItem("fontSize").Value);
			BodyFontMaxSize = BodyFontSize;
		}
		if( xmlNode.Attributes.GetNamedItem("fontMinSize") != null )
		{
			BodyFontMinSize = int.Parse(xmlNode.Attributes.GetNamedItem("fontMinSize").Value);
		}
		if( xmlNode.Attributes.GetNamedItem("widthPercent") != null )
		{
			// float.Parse throws FormatException on text it cannot read as a number. The same
			// applies to the height, x and y values below.
			BodyFontWidthPercent = float.Parse(xmlNode.Attributes.GetNamedItem("widthPercent").Value);
		}
		if( xmlNode.Attributes.GetNamedItem("heightPercent") != null )
		{
			BodyFontHeightPercent = float.Parse(xmlNode.Attributes.GetNamedItem("heightPercent").Value);
		}
		if( xmlNode.Attributes.GetNamedItem("text") != null )
		{
			bodyText = xmlNode.Attributes.GetNamedItem("text").Value;
		}
		if( xmlNode.Attributes.GetNamedItem("x") != null )
		{
			XPos = float.Parse(xmlNode.Attributes.GetNamedItem("x").Value);
		}
		if( xmlNode.Attributes.GetNamedItem("y") != null )
		{
			YPos = float.Parse(xmlNode.Attributes.GetNamedItem("y").Value);
		}
	}
	
	public override string ToString() {
		return base.ToString() + ", type: " + type + ", subtype: " + subtype + ", colourHex: " + colourHex + ",\ntitleText: " + titleText + ",\nbodyText: " + bodyText + ", locked: " + locked;
	}
	
}
