// Stand-in for UniRx's Unit (UniRx is not available here; System.Reactive does the reactive work).
using System;

namespace UniRx
{
	/// <summary>
	/// The one value of a stream that only signals that something happened.
	/// </summary>
	[Serializable]
	public struct Unit : IEquatable<Unit>
	{
		public static Unit Default => default(Unit);

		public bool Equals(Unit other) => true;

		public override bool Equals(object obj) => obj is Unit;

		public override int GetHashCode() => 0;

		public override string ToString() => "()";

		public static bool operator ==(Unit first, Unit second) => true;

		public static bool operator !=(Unit first, Unit second) => false;
	}
}
