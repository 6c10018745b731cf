using System;
using System.Collections.Generic;

namespace ValnoNor.Colouring
{
	/// <summary>
	/// The fills made on the picture, oldest first, for undo and for saving with the drawing.
	/// OnChanged is raised after every change.
	/// </summary>
	public class ColourHistory
	{
		private const char ITEM_SEPARATOR = ';';

		private List<ColourHistoryItem> _history = new List<ColourHistoryItem>();

		public Action<ColourHistory> OnChanged;

		public List<ColourHistoryItem> History
		{
			get { return _history; }
		}

		public void Add(ColourHistoryItem item)
		{
			_history.Add(item);
			Changed();
		}

		/// <summary>
		/// Removes and gives the last fill, or null when there is nothing to undo.
		/// </summary>
		public ColourHistoryItem Undo()
		{
			if (_history.Count == 0)
			{
				return null;
			}
			ColourHistoryItem item = _history[_history.Count - 1];
			_history.RemoveAt(_history.Count - 1);
			Changed();
			return item;
		}

		public void Clear()
		{
			_history.Clear();
			Changed();
		}

		/// <summary>
		/// "&lt;history&gt;" then the items joined by ';', then "&lt;/history&gt;".
		/// </summary>
		public string ToXMLString()
		{
			return "<history>" + string.Join(ITEM_SEPARATOR.ToString(), _history) + "</history>";
		}

		/// <summary>
		/// Replaces the history with the items of a ToXMLString text.
		/// </summary>
		public void FromXMLString(string str)
		{
			_history.Clear();
			foreach (string item in str.Split(new char[] { ITEM_SEPARATOR }, StringSplitOptions.RemoveEmptyEntries))
			{
				_history.Add(new ColourHistoryItem(item.Trim()));
			}
			Changed();
		}

		private void Changed()
		{
			if (OnChanged != null)
			{
				OnChanged(this);
			}
		}

		public void Dispose()
		{
			OnChanged = null;
			_history.Clear();
		}
	}
}
