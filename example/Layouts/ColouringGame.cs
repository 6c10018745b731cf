// The ColouringGame scene: the picture, its controller, the colour menu, the recent colours bar, the bottom bar
// and the end screen (its End subtree is built in ColouringGameEnd.cs).
using UnityEngine;

namespace Example.Layouts
{
	public static partial class ColouringGame
	{
		public static void Register()
		{
		}

		static partial void BuildEnd(GameObject scene);
	}
}
