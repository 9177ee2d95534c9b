// Stand-in for the Unity engine's UnityEngine.Color (the engine is not available here).
namespace UnityEngine
{
	public struct Color
	{
		public float r;
		public float g;
		public float b;

		public Color(float r, float g, float b)
		{
			this.r = r;
			this.g = g;
			this.b = b;
		}
	}
}
