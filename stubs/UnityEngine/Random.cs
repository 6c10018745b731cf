// Stands in for UnityEngine.Random: Range (int: max exclusive; float: both ends inclusive), value and seed.
namespace UnityEngine
{
	public static class Random
	{
		private static System.Random _random = new System.Random();
		private static int _seed;

		public static int seed
		{
			get { return _seed; }
			set { _seed = value; _random = new System.Random(value); }
		}

		/// <summary>0 to 1, both included.</summary>
		public static float value { get { return _random.Next(16777217) / 16777216f; } }

		public static int Range(int min, int max) { return max > min ? _random.Next(min, max) : min; }
		public static float Range(float min, float max) { return min + (max - min) * value; }
	}
}
