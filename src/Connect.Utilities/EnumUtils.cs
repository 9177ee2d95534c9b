using System;

namespace Connect.Utilities
{
	public static class EnumUtils
	{
		/// <summary>All values of the enum, in declaration order.</summary>
		public static T[] AsArray<T>() where T : struct, Enum
		{
			return Enum.GetValues<T>();
		}
	}
}
