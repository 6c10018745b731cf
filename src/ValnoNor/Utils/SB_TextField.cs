using UnityEngine;
using UnityEngine.UI;

namespace ValnoNor.Utils
{
	/// <summary>
	/// A text field: shows its text, or defaultText while the text is empty, through the Text on
	/// its object.
	/// </summary>
	public class SB_TextField : MonoBehaviour
	{
		public string defaultText = string.Empty;

		private string _text = string.Empty;

		public string text
		{
			get
			{
				return _text;
			}
			set
			{
				_text = value ?? string.Empty;
				Text label = GetComponent<Text>();
				if (label != null)
				{
					label.text = (_text.Length > 0) ? _text : defaultText;
				}
			}
		}
	}
}
