// Stand-in for the Unity engine's UnityEngine.NetworkReachability (the engine is not available here).
namespace UnityEngine
{
	public enum NetworkReachability
	{
		ReachableViaCarrierDataNetwork,
		ReachableViaLocalAreaNetwork
	}
}
