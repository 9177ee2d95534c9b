// Stand-in for the Unity engine's UnityEngine.VR.VRDevice (the engine is not available here; no headset).
namespace UnityEngine.VR
{
	public static class VRDevice
	{
		public static bool isPresent { get; set; }
	}
}
