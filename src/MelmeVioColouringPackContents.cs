/*
 * Builds a colouring pack's contents from its XML. Base setup runs first; then the title and hex
 * colour are read from pack/config. Every pack/colouring/asset node becomes a MelmeVioPackAsset
 * tagged as colouring and stored in Colouring. Getters expose these values, and ToString dumps
 * them.
 */
using ValnoNor.MelmeVio.Games.Colouring;
using ValnoNor.InAppPurchasing.Local;
using ValnoNor.Utils;
using System.Collections;
using System.Xml;
using UnityEngine;



public class MelmeVioColouringPackContents : SB_PackContents
{
    protected string _packId;
    protected string _title;
    protected Color _colour;

    ArrayList _colouring = new ArrayList();

    public MelmeVioColouringPackContents(XmlDocument xml)
    {
        Init(xml);
    }

    protected override void Init(XmlDocument xml)
    {
        base.Init(xml);

        // SelectSingleNode returns null for a missing node, so a pack without config/title or
        // config/colour throws here.
        _title = xml.SelectSingleNode("pack/config/title").InnerText;
        _colour = SB_Utils.HexToColour(xml.SelectSingleNode("pack/config/colour").InnerText);

        SetupPackAssets("pack/colouring/asset", _colouring);
    }

    protected override void SetupPackAssets(string assetPath, ArrayList arr)
    {
        // Nodes are read from _xml, not from the document passed to Init, so _xml must already
        // hold the pack XML. The Colouring tag is set only when arr is the _colouring list itself,
        // compared by reference.
        XmlNodeList nodes = _xml.SelectNodes(assetPath);
        foreach (XmlNode node in nodes)
        {
            MelmeVioPackAsset packAsset = new MelmeVioPackAsset();
            packAsset.ParseXML(node);
            
            if (arr == _colouring)
            {                
                packAsset.type = MelmeVioColouringAssetType.Colouring;
            }

            arr.Add(packAsset);
        }
    }

    #region Getters + Setters
    public ArrayList Colouring
    {
        get
        {
            return _colouring;
        }
    }

    public string Title
    {
        get
        {
            return _title;
        }
    }

    public Color Colour
    {
        get
        {
            return _colour;
        }
    }

    #endregion

    public override string ToString()
    {
        string r = string.Empty;        
        r += "_title: " + _title + "\n";
        r += "_colour: " + _colour + "\n";
        r += "Colouring: (" + Colouring.Count + ") \n";
        foreach (MelmeVioPackAsset asset in Colouring)
        {
            r += asset.ToString() + "\n";
        }        

        return r;
    }
}
