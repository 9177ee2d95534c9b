// Stand-in for the Unity engine's UnityEngine.GameObject (the engine is not available here; there is no scene).
namespace UnityEngine
{
	public class GameObject : Object
	{
		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name)
		{
			this.name = name;
		}
	}
}
