// Stands in for UnityEngine.Random: Range (int: max exclusive; float: both ends inclusive) and value.
namespace UnityEngine
{
	public static class Random
	{
		private static readonly System.Random _random = new System.Random();

		/// <summary>0 to 1, both included.</summary>
		public static float value { get { return _random.Next(16777217) / 16777216f; } }

		public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
