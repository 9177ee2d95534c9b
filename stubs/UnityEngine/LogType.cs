// Stand-in for the Unity engine's UnityEngine.LogType (the engine is not available here).
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Assert,
		Warning,
		Log,
		Exception
	}
}
