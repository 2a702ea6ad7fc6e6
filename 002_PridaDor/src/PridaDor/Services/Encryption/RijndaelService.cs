/*
 * Encrypts and decrypts with Rijndael in CBC mode with 128-bit blocks and PKCS7 padding. It uses
 * either a supplied key and vector or a random pair that it generates and exposes through Key.
 * Every call builds a new encryptor or decryptor from Key for the base Transform, and the string
 * overloads add UTF-8 and Base64 around it.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using PridaDor.Bo.Core;

namespace PridaDor.Services.Encryption
{
    public class RijndaelService : CryptoBaseService
    {
        private RijndaelManaged _rijndaelManaged;

        public RijndaelService(SymmetricKey symmetricKey) :base(symmetricKey.Key, symmetricKey.Vector)
        {
            Init();
            // Init must run first, because it resets KeySize to 192; the size then follows the
            // supplied key, so a 32-byte key gives 256 bits.
            _rijndaelManaged.KeySize = symmetricKey.Key.Length * 8;
        }

        public RijndaelService(byte[] key, byte[] vector) : base(key, vector)
        {
            Init();
            _rijndaelManaged.KeySize = key.Length * 8;
        }

        public RijndaelService()
        {
            Init();
            // With Init's 192-bit setting, the generated key is 24 bytes and the vector is 16
            // bytes, one block.
            _rijndaelManaged.GenerateKey();
            _rijndaelManaged.GenerateIV();
            Key = new SymmetricKey
                      {
                          Key = _rijndaelManaged.Key,
                          Vector = _rijndaelManaged.IV
                      };
        }

        private void Init()
        {
            _rijndaelManaged = new RijndaelManaged {KeySize = 192, BlockSize = 128, Padding = PaddingMode.PKCS7, Mode = CipherMode.CBC};
        }

        public byte[] Encrypt(byte[] input)
        {
            return Transform(input, _rijndaelManaged.CreateEncryptor(Key.Key, Key.Vector));
        }
        public byte[] Decrypt(byte[] input)
        {
            return Transform(input, _rijndaelManaged.CreateDecryptor(Key.Key, Key.Vector));
        }

        public string Encrypt(string text)
        {
            var textBytes = Encoding.UTF8.GetBytes(text);
            var encryptedBytes = Transform(textBytes, _rijndaelManaged.CreateEncryptor(Key.Key, Key.Vector));
            return Convert.ToBase64String(encryptedBytes);
        }

        public string Decrypt(string text)
        {
            byte[] textBytes = Convert.FromBase64String(text);
            var decryptedBytes = Transform(textBytes, _rijndaelManaged.CreateDecryptor(Key.Key, Key.Vector));
            return Encoding.UTF8.GetString(decryptedBytes);
        }
    }
}
