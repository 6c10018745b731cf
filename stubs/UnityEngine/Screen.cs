// Stands in for UnityEngine.Screen: the display the player says it has (its PLAYER_SCREEN setting).
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; set; } = 1024;
		public static int height { get; set; } = 768;
	}
}
