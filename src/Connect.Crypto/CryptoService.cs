using System;
using System.IO;
using System.Security.Cryptography;
using Connect.UnityBridge;
using UniRx;

namespace Connect.Crypto
{
	/// <summary>
	/// Keeps one RSA key pair per purpose under persistent Keys/. A pair is made on first use and read
	/// back from its file afterwards, so the public keys stay the same across starts.
	/// </summary>
	public class CryptoService : ICryptoService
	{
		public IObservable<string> GetDevicePublicKey() => PublicKey("device");

		public IObservable<string> GetAccountPublicKey() => PublicKey("account");

		private static IObservable<string> PublicKey(string name) =>
			Observable.ReturnUnit().Select(_ => LoadOrCreatePublicKey(name));

		private static string LoadOrCreatePublicKey(string name)
		{
			var path = Storage.PersistentFilePath($"Keys/{name}.key");
			using (var rsa = RSA.Create(2048)) {
				if (File.Exists(path)) {
					rsa.ImportRSAPrivateKey(File.ReadAllBytes(path), out _);
				} else {
					// Written to a temporary file first, so a crash cannot leave half a key behind.
					File.WriteAllBytes(path + ".tmp", rsa.ExportRSAPrivateKey());
					File.Move(path + ".tmp", path, true);
				}
				return Convert.ToBase64String(rsa.ExportSubjectPublicKeyInfo());
			}
		}
	}
}
