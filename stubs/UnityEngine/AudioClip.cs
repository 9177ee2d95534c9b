// Stand-in for the Unity engine's UnityEngine.AudioClip (the engine is not available here; nothing plays it).
namespace UnityEngine
{
	public class AudioClip : Object
	{
	}
}
