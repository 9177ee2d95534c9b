// Stand-in for the Unity engine's UnityEngine.GameObject (the engine is not available here; there is no scene).
// The app only names the type (`using GameObject = UnityEngine.GameObject;`).
namespace UnityEngine
{
	public class GameObject : Object
	{
	}
}
