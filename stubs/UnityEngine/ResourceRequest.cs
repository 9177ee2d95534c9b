// Stand-in for the Unity engine's UnityEngine.ResourceRequest (the engine is not available here).
// Resources.LoadAsync loads at once, so the request is already done.
namespace UnityEngine
{
	public class ResourceRequest : AsyncOperation
	{
		internal ResourceRequest(Object asset)
		{
			this.asset = asset;
			isDone = true;
		}

		/// <summary>The loaded asset, null when nothing was found.</summary>
		public Object asset { get; }
	}
}
