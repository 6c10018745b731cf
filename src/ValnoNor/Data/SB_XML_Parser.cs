/*
 * Wraps an XmlDocument for XPath lookups. A string passed to the constructor is parsed at once;
 * otherwise the first access to xml reads config.xml under
 * Application.dataPath/Resources/Localised/Data and caches it, so every later query runs against
 * that single document.
 */
using System.IO;
using System.Text;
using System.Xml;
using UnityEngine;

namespace ValnoNor.Data
{
	public class SB_XML_Parser
	{
		private XmlDocument _xml;

		public SB_XML_Parser(string xmlString = null)
		{
			if (xmlString != null)
			{
				_xml = new XmlDocument();
				_xml.XmlResolver = null;
				_xml.LoadXml(xmlString);
			}
		}

		public XmlDocument xml
		{
			get
			{
				if (_xml == null)
				{
					string path = Application.dataPath + "/Resources/Localised/Data/config.xml";
					string xmlText = File.ReadAllText(path, Encoding.UTF8);
					_xml = new XmlDocument();
					_xml.XmlResolver = null;
					_xml.LoadXml(xmlText);
				}
				return _xml;
			}
		}

		public XmlNodeList GetNodeList(string nodePath)
		{
			return xml.SelectNodes(nodePath);
		}

		public string GetNodeAttribute(XmlNode node, string attributeName)
		{
			// Throws NullReferenceException when the attribute is absent, because GetNamedItem
			// returns null.
			return node.Attributes.GetNamedItem(attributeName).Value;
		}

		public string GetNodeValue(XmlNode node, string attributeName)
		{
			// The attribute name is not used; the node's whole inner text is returned.
			return node.InnerText;
		}

		public XmlNode GetNode(string nodePath)
		{
			// Returns the first node the path selects.
			return xml.SelectNodes(nodePath)[0];
		}

		public XmlNode GetNode(string nodePath, string attributeName, string attributeValue)
		{
			// Each selected node is cast to XmlElement, so the path must select only elements. The
			// first element whose attribute equals attributeValue is returned, and null means none
			// matched.
			foreach (XmlElement element in xml.SelectNodes(nodePath))
			{
				if (element.GetAttribute(attributeName) == attributeValue)
				{
					return element;
				}
			}
			return null;
		}
	}
}
