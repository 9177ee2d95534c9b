using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Connect.UnityBridge
{
	public static class Assemblies
	{
		/// <summary>
		/// Determine the Connect Module assemblies present in this app.
		/// </summary>
		/// <returns>Connect Module assemblies</returns>
		public static IEnumerable<Assembly> GetConnectModuleAssemblies()
		{
			// Scans only assemblies already loaded into the current domain, so a module assembly
			// not yet loaded is not returned.
			var assemblies = AppDomain.CurrentDomain.GetAssemblies();
			return assemblies.Where(assembly => assembly.FullName.Contains("Connect.Module"));
		}
	}
}
