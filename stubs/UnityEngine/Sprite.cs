// Stand-in for the Unity engine's UnityEngine.Sprite (the engine is not available here; nothing draws it).
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
