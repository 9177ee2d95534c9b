// Stand-in for the Unity engine's UnityEngine.Random (the engine is not available here).
namespace UnityEngine
{
	public static class Random
	{
		/// <summary>Number in [0, 1].</summary>
		public static float value
		{
			get { return (float)(System.Random.Shared.Next(0, (1 << 24) + 1) / (double)(1 << 24)); }
		}

		/// <summary>Whole number from min (inclusive) to max (exclusive); min when max &lt;= min.</summary>
		public static int Range(int min, int max)
		{
			return max <= min ? min : System.Random.Shared.Next(min, max);
		}

		/// <summary>Number from min to max, both inclusive.</summary>
		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}
	}
}
