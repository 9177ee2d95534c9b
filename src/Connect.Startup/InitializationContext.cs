/*
 * Carries the build configuration and Unity providers that StartupScript.Initialize consumes.
 */
using Connect.UnityBridge;

namespace Connect.Startup
{
	public class InitializationContext
	{
		public BuildConfiguration BuildConfiguration;
		public UnityBridgeProviders UnityBridgeProviders;
	}
}
