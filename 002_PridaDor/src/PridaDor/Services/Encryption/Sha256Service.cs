/*
 * Computes 32-byte SHA-256 digests of bytes, text or a file's contents through one static
 * SHA256Managed instance. Text is encoded with Encoding.Default, so the digest of non-ASCII text
 * depends on the runtime's default encoding.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace PridaDor.Services.Encryption
{
    public static class Sha256Service
    {
        private static readonly SHA256Managed Sha256Managed = new SHA256Managed();
        public static byte[] ComputeHash(byte[] input)
        {
            return Sha256Managed.ComputeHash(input);
        }

        public static byte[] ComputeHash(string input)
        {
            return Sha256Managed.ComputeHash(Encoding.Default.GetBytes(input));
        }

        public static byte[] ComputeFileHash(string filePathName)
        {
            using(var fileStream = File.Open(filePathName, FileMode.Open, FileAccess.Read, FileShare.Read))
            {
                return Sha256Managed.ComputeHash(fileStream);
            }
        }
    }
}
