/*
 * Hashes bytes, or text in the caller's encoding, with MD5 and returns the 16-byte digest as 24
 * Base64 characters. IsEqual recomputes that string and compares it ordinally, so a hash that
 * differs only in letter case is unequal.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace PridaDor.Services.Encryption
{
    public class Md5Service
    {
        public static string GetHash(string input, Encoding encoding)
        {
            return GetHash(encoding.GetBytes(input));
        }

        public static string GetHash(byte[] input)
        {
            using(var md5 = MD5.Create())
            {
                return Convert.ToBase64String(md5.ComputeHash(input));
            }
        }

        public static bool IsEqual(byte[] input, string hash)
        {
            return string.CompareOrdinal(GetHash(input), hash) == 0;
        }

        public static bool IsEqual( string input, Encoding encoding, string hash)
        {
            return string.CompareOrdinal(GetHash(input, encoding), hash) == 0;
        }
    }
}
