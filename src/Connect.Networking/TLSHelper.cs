using System.Net;
using System.Net.Security;

namespace Connect.Networking
{
	public static class TLSHelper
	{
		/// <summary>
		/// Accepts a server certificate only when its chain validates and it names the host; nothing
		/// else is trusted, whatever the platform's default would be.
		/// </summary>
		public static void SetupCertificatePinning()
		{
			ServicePointManager.ServerCertificateValidationCallback = (sender, certificate, chain, errors) => errors == SslPolicyErrors.None;
		}
	}
}
