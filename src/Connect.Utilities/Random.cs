namespace Connect.Utilities
{
	public static class Random
	{
		/// <summary>A number from min (inclusive) to max (exclusive).</summary>
		public static double Double(double min, double max)
		{
			return min + System.Random.Shared.NextDouble() * (max - min);
		}
	}
}
