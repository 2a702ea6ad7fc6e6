using System.Security.Cryptography;
using PridaDor.Bo.Core;
using PridaDor.Services.Encryption;

internal sealed class AesEncryptionService : CryptoBaseService
{
    private AesCryptoServiceProvider aes;
    public AesEncryptionService()
    {
        // The key is generated after Initialize has set KeySize, so it comes out 192 bits (24
        // bytes) with a 16-byte IV matching the 128-bit block.
        Initialize();
        aes.GenerateKey();
        aes.GenerateIV();
        // This key is fresh for each instance; data written with it can only be read back if the
        // key is kept.
        Key = new SymmetricKey { Key = aes.Key, Vector = aes.IV };
    }

    private void Initialize()
    {
        aes = new AesCryptoServiceProvider
        {
            KeySize = 192,
            BlockSize = 128,
            Padding = PaddingMode.PKCS7,
            Mode = CipherMode.CBC
        };
    }

    /// <summary>
    /// Encrypts a block of data using the AES algorithm.
    /// </summary>
    /// <param name="data">The uncrypted data</param>
    /// <param name="key">The cryption key</param>
    /// <param name="vector">The initialization vector</param>
    /// <returns>The encrypted data</returns> 
    public byte[] Encrypt(byte[] data, byte[] key, byte[] vector)
    {
        // Encryption takes the key and vector passed in, not the generated Key, so callers must
        // pair them with the same values when decrypting.
        return Transform(data, aes.CreateEncryptor(key, vector));
    }

    /// <summary>
    /// Decrypts a block of data using the AES algorithm.
    /// </summary>
    /// <param name="data">The crypted data</param>
    /// <param name="key">The decryption key</param>
    /// <param name="vector">The initialization vector</param>
    /// <returns>The decrypted data</returns>
    public byte[] Decrypt(byte[] data, byte[] key, byte[] vector)
    {
        return Transform(data, aes.CreateDecryptor(key, vector));
    }
}
