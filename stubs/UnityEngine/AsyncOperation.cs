// Stand-in for the Unity engine's UnityEngine.AsyncOperation (the engine is not available here).
// isDone and progress change on the frame loop (UniRx.MainThreadDispatcher), where callers poll them.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }

		/// <summary>0 to 1.</summary>
		public float progress { get; internal set; }
	}
}
