/*
 * Shop entry for a colouring pack: beyond the base item fields, it parses num_items as an integer
 * and colour as hex; a missing or non-numeric num_items throws.
 */
using ValnoNor.InAppPurchasing.Shop;
using ValnoNor.Utils;

using System.Xml;

using UnityEngine;

public class MelmeVioColouringPackItem : SB_PackItem
{
    public int numItems;
    public Color colour;

    public MelmeVioColouringPackItem(System.Xml.XmlElement xml) : base (xml)
    {            
        numItems = int.Parse(xml.SelectSingleNode("num_items").InnerText);
        colour = SB_Utils.HexToColour(xml.SelectSingleNode("colour").InnerText);
    }

    #region Debug
    public override string ToString()
    {
        string r = base.ToString();
        r += ", numItems: " + numItems;
        r += ", colour: " + colour.ToString();
        return r;
    }
    #endregion
}
