/*
 * Holds a symmetric key and vector, and runs a byte array through an ICryptoTransform that a
 * subclass supplies, so the subclass only picks the algorithm and the direction. The protected
 * constructor leaves Key null until a subclass assigns it.
 */
using System.IO;
using System.Security.Cryptography;
using PridaDor.Bo.Core;

namespace PridaDor.Services.Encryption
{
    public class CryptoBaseService
    {
        protected CryptoBaseService() { }

        public CryptoBaseService(byte[] key, byte[] vector)
        {
            Key = new SymmetricKey { Key = key, Vector = vector };
        }

        private SymmetricKey _key;
        public SymmetricKey Key
        {
            get { return _key; }
            protected set { _key = value; }
        }

        /// <summary>
        /// Disposes the transform it is given, so each call needs a newly created one.
        /// FlushFinalBlock writes the last block, adding padding when encrypting and removing it
        /// when decrypting; without it the output would lack its final block.
        /// </summary>
        protected byte[] Transform(byte[] input, ICryptoTransform cryptoTransform)
        {
            using (cryptoTransform)
            using (var memoryStream = new MemoryStream())
            using (var cryptoStream = new CryptoStream(memoryStream, cryptoTransform, CryptoStreamMode.Write))
            {
                cryptoStream.Write(input, 0, input.Length);
                cryptoStream.FlushFinalBlock();
                memoryStream.Position = 0;
                byte[] result = memoryStream.ToArray();
                memoryStream.Close();
                cryptoStream.Close();
                return result;
            }
        }
    }
}
