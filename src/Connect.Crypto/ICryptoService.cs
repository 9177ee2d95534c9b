using System;

namespace Connect.Crypto
{
	public interface ICryptoService
	{
		/// <summary>The device's RSA public key (SubjectPublicKeyInfo, Base64).</summary>
		IObservable<string> GetDevicePublicKey();

		/// <summary>The account's RSA public key (SubjectPublicKeyInfo, Base64).</summary>
		IObservable<string> GetAccountPublicKey();
	}
}
