/*
 * Stops the caller with an InvalidOperationException reading "Assertion failed" whenever a checked
 * condition is false.
 */
using System;

namespace Connect.Utilities.Assertions
{
	public static class Assert
	{
		/// <summary>Throws when condition is false.</summary>
		public static void That(bool condition)
		{
			if (!condition)
				throw new InvalidOperationException("Assertion failed");
		}
	}
}
