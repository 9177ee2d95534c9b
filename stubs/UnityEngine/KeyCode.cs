// Stand-in for the Unity engine's UnityEngine.KeyCode (the engine is not available here): the keys the app names.
namespace UnityEngine
{
	public enum KeyCode
	{
		Escape = 27,
		B = 98,
		F = 102,
		G = 103,
		M = 109,
		N = 110,
		O = 111,
		P = 112,
		R = 114,
		V = 118,
		End = 279,
		F1 = 282,
		F2 = 283,
		F3 = 284,
		F4 = 285,
		F5 = 286,
		F6 = 287,
		F7 = 288,
		F8 = 289,
		F9 = 290,
		F10 = 291,
		F11 = 292,
		Print = 316
	}
}
