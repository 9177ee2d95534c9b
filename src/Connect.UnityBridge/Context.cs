/*
 * Caches the editor flag once and holds an assignable build configuration.
 */
using UnityEngine;

namespace Connect.UnityBridge
{
	public static class Context
	{
		public static readonly bool IsEditor;

		public static BuildConfiguration BuildConfiguration;

		static Context()
		{
			IsEditor = Application.isEditor;
		}
	}
}
