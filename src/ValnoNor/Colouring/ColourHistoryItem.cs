using System.Globalization;
using UnityEngine;
using ValnoNor.Utils;

namespace ValnoNor.Colouring
{
	/// <summary>
	/// One fill: the picture point tapped, the colour it was filled with and the colour it had
	/// before. Serialised as "x,y,CURRENT,PREVIOUS" with hex colours; an empty string gives a
	/// blank item.
	/// </summary>
	public class ColourHistoryItem
	{
		public Vector2 Point;
		public Color CurrentColour;
		public Color PreviousColour;

		public ColourHistoryItem(string str)
		{
			if (str.Length == 0)
			{
				return;
			}
			string[] parts = str.Split(',');
			Point = new Vector2(float.Parse(parts[0], CultureInfo.InvariantCulture), float.Parse(parts[1], CultureInfo.InvariantCulture));
			CurrentColour = parts[2].HexToColour();
			PreviousColour = parts[3].HexToColour();
		}

		public override string ToString()
		{
			return Point.x.ToString(CultureInfo.InvariantCulture) + "," + Point.y.ToString(CultureInfo.InvariantCulture) + ","
				+ SB_Utils.ColourToHex(CurrentColour) + "," + SB_Utils.ColourToHex(PreviousColour);
		}
	}
}
