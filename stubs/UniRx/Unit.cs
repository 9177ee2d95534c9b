// Stand-in for UniRx's Unit (UniRx is not available here; System.Reactive does the reactive work).
namespace UniRx
{
	/// <summary>
	/// The one value of a stream that only signals that something happened (all Units are equal).
	/// </summary>
	public struct Unit
	{
		public static Unit Default => default(Unit);

		public override string ToString() => "()";
	}
}
