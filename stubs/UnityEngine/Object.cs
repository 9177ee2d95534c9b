// Stand-in for the Unity engine's UnityEngine.Object, the base of engine objects (the engine is not available here).
namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
	}
}
