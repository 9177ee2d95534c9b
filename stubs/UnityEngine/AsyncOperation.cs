// Stand-in for the Unity engine's UnityEngine.AsyncOperation (the engine is not available here).
// isDone changes on the frame loop (UniRx.MainThreadDispatcher), where callers poll it.
namespace UnityEngine
{
	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
	}
}
