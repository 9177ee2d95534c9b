// Stand-in for the Unity engine's UnityEngine.Random (the engine is not available here).
// The app only names the type (`using Random = UnityEngine.Random;`) and calls none of its members.
namespace UnityEngine
{
	public static class Random
	{
	}
}
