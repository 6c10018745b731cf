/*
 * A string-keyed store of arbitrary values, with lookups that return null for missing keys and
 * simple text and XML dumps of the contents.
 */
using System.Collections;
using System.Collections.Generic;

namespace ValnoNor.Data
{
	public class KeyValueObject
	{
		private Dictionary<string, object> _dictionary = new Dictionary<string, object>();

		public void SetKeyValue(string key, object value)
		{
			// Removing and then adding replaces any existing value; a null key still throws from
			// Dictionary.
			if (ContainsKey(key))
			{
				_dictionary.Remove(key);
			}
			_dictionary.Add(key, value);
		}

		public object GetValue(string key)
		{
			// Returns null both for a missing key and for a key stored with a null value;
			// ContainsKey tells the two apart.
			if (ContainsKey(key))
			{
				return _dictionary[key];
			}
			return null;
		}

		public int Count
		{
			get
			{
				return _dictionary.Count;
			}
		}

		public bool ContainsKey(string key)
		{
			return _dictionary.ContainsKey(key);
		}

		public ArrayList Keys
		{
			get
			{
				// Builds a new ArrayList on each access, so changing it does not touch the stored
				// keys.
				ArrayList keys = new ArrayList();
				foreach (KeyValuePair<string, object> item in _dictionary)
				{
					keys.Add(item.Key);
				}
				return keys;
			}
		}

		public void RemoveKey(string key)
		{
			_dictionary.Remove(key);
		}

		public void Clear()
		{
			_dictionary.Clear();
		}

		/// <summary>
		/// Hides rather than overrides object.ToString, so it only runs through a
		/// KeyValueObject-typed reference. Each pair ends with ", ", so one pair gives "a:1, " and
		/// an empty store gives an empty string.
		/// </summary>
		public new string ToString()
		{
			string result = string.Empty;
			foreach (KeyValuePair<string, object> item in _dictionary)
			{
				result = result + item.Key + ":" + item.Value + ", ";
			}
			return result;
		}

		public string ToXML()
		{
			string xml = "\n\t\t\t\t<kvobject>";
			foreach (KeyValuePair<string, object> item in _dictionary)
			{
				// Each pair becomes one data element, and the value is written through its own
				// ToString.
				xml = xml + "\n\t\t\t\t\t<data key='" + item.Key + "' value='" + item.Value + "' />";
			}
			xml += "\n\t\t\t\t</kvobject>";
			return xml;
		}
	}
}
