using System;
using PridaDor.Bo.Core;
using PridaDor.Services.Encryption;

/// <summary>
/// Wraps a session key for the other side with its RSA public key. The package is the key bytes
/// followed by the 16-byte vector, which stays far below the 245 bytes one RSA-2048 block holds.
/// </summary>
internal static class KeyWrapper
{
	private const int VectorLength = 16;

	public static byte[] WrapKey(SymmetricKey key, RsaPublicKey publicKey)
	{
		var package = new byte[key.Key.Length + VectorLength];
		Buffer.BlockCopy(key.Key, 0, package, 0, key.Key.Length);
		Buffer.BlockCopy(key.Vector, 0, package, key.Key.Length, VectorLength);
		return RsaService.Encrypt(package, publicKey);
	}

	/// <summary>
	/// Gives a SymmetricKey, or false when the package cannot be decrypted with privateKey.
	/// </summary>
	public static bool TryUnwrapKey(byte[] wrapped, RsaKey privateKey, out object key)
	{
		key = null;
		try
		{
			var package = RsaService.Decrypt(wrapped, privateKey);
			if (package.Length <= VectorLength)
				return false;
			var symmetricKey = new SymmetricKey { Key = new byte[package.Length - VectorLength], Vector = new byte[VectorLength] };
			Buffer.BlockCopy(package, 0, symmetricKey.Key, 0, symmetricKey.Key.Length);
			Buffer.BlockCopy(package, symmetricKey.Key.Length, symmetricKey.Vector, 0, VectorLength);
			key = symmetricKey;
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
