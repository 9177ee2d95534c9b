// Stand-in for the Unity engine's UnityEngine.Mathf (the engine is not available here).
using System;

namespace UnityEngine
{
	public static class Mathf
	{
		public static float Floor(float f)
		{
			return (float)Math.Floor(f);
		}

		/// <summary>Nearest whole number; a value halfway between two goes to the even one.</summary>
		public static float Round(float f)
		{
			return (float)Math.Round(f);
		}
	}
}
