using System;
using System.Globalization;
using System.Net;
using System.Text;
using System.Xml;
using UnityEngine;

namespace ValnoNor.Utils
{
	/// <summary>
	/// Helpers for config copy, colours, sizes and links.
	/// </summary>
	public static class SB_Utils
	{
		/// <summary>
		/// The text of the first node at path whose attribute equals id; empty (with a warning)
		/// when there is none.
		/// </summary>
		public static string GetNodeValueFromConfigXML(string path, string id, string attribute)
		{
			XmlNode node = SB_Globals.CONFIG_XML.GetNode(path, attribute, id);
			if (node == null)
			{
				Debug.LogWarning("[SB_Utils] config has no " + path + "[@" + attribute + "='" + id + "']");
				return string.Empty;
			}
			return node.InnerText;
		}

		/// <summary>
		/// Copy as shown on screen: a written "\n" becomes a line break, outer white space goes,
		/// null becomes empty.
		/// </summary>
		public static string SanitizeString(string str)
		{
			if (str == null)
			{
				return string.Empty;
			}
			return str.Replace("\\n", "\n").Trim();
		}

		/// <summary>
		/// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
		/// </summary>
		public static Color HexToColour(this string hex)
		{
			hex = hex.Trim().TrimStart('#');
			if (hex.Length != 6 && hex.Length != 8)
			{
				throw new FormatException("Not a hex colour: " + hex);
			}
			byte a = hex.Length == 8 ? HexByte(hex, 6) : (byte)255;
			return new Color32(HexByte(hex, 0), HexByte(hex, 2), HexByte(hex, 4), a);
		}

		private static byte HexByte(string hex, int start)
		{
			return byte.Parse(hex.Substring(start, 2), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// "RRGGBB", with "AA" added when the colour is not opaque.
		/// </summary>
		public static string ColourToHex(Color colour)
		{
			Color32 c = colour;
			string hex = c.r.ToString("X2") + c.g.ToString("X2") + c.b.ToString("X2");
			return c.a < 255 ? hex + c.a.ToString("X2") : hex;
		}

		public static float GetDistance(Vector2 from, Vector2 to)
		{
			return Vector2.Distance(from, to);
		}

		/// <summary>
		/// The scale (the same on both axes) that fits a thing of size "from" inside "to".
		/// </summary>
		public static Vector2 Resize(Vector2 from, Vector2 to)
		{
			float scale = Mathf.Min(to.x / from.x, to.y / from.y);
			return new Vector2(scale, scale);
		}

		/// <summary>
		/// Url-encodes str (spaces as '+'), then replaces each "find" with "replace".
		/// </summary>
		public static string EscapeString(string str, string find, string replace)
		{
			return WebUtility.UrlEncode(str).Replace(find, replace);
		}

		/// <summary>
		/// Turns a store link carrying the app as "id=" (Google Play) into the Amazon
		/// Appstore's link for it; other links come back as they are.
		/// </summary>
		public static string ParseAmazonStoreLink(string link)
		{
			int start = link.IndexOf("?id=");
			if (start < 0)
			{
				start = link.IndexOf("&id=");
			}
			if (start < 0 || link.StartsWith("amzn://"))
			{
				return link;
			}
			start += 4;
			int end = link.IndexOf('&', start);
			string package = end < 0 ? link.Substring(start) : link.Substring(start, end - start);
			return "amzn://apps/android?p=" + package;
		}

		/// <summary>
		/// The document as indented text, one element a line.
		/// </summary>
		public static string BeautifyXML(this XmlDocument doc)
		{
			StringBuilder sb = new StringBuilder();
			XmlWriterSettings settings = new XmlWriterSettings();
			settings.Indent = true;
			settings.IndentChars = "\t";
			settings.OmitXmlDeclaration = true;
			using (XmlWriter writer = XmlWriter.Create(sb, settings))
			{
				doc.Save(writer);
			}
			return sb.ToString();
		}
	}
}
