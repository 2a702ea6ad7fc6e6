/*
 * Creates RSA key pairs and converts them between the framework's RSAParameters and the RsaKey and
 * RsaPublicKey types. It encrypts and decrypts with those keys and stores them as CryptoAPI key
 * blobs, either raw or Base64-encoded in files. RsaKey carries every private CRT component while
 * RsaPublicKey carries only modulus and exponent, and each overload pair picks the private or
 * public path from that type. Blob export and import go through a provider in the machine key
 * store whose key security grants the World SID full control. Each method builds and disposes its
 * own provider, so no provider state is shared between calls.
 */
using System.IO;
using System.Security.AccessControl;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Text;
using PridaDor.Bo.Core;

namespace PridaDor.Services.Encryption
{
    public class RsaService
    {
        //SecurityIdentifier
        static readonly SecurityIdentifier _securityIdentifierWorld =
            new SecurityIdentifier(WellKnownSidType.WorldSid, null);

        /// <summary>
        /// The provider constructor generates the key pair. ExportParameters(true) copies out the
        /// private components along with the public ones before the provider is disposed.
        /// </summary>
        private static RsaKey CreateRsaKey(int keySize)
        {
            using (var rsaProvider = new RSACryptoServiceProvider(keySize))
            {
                RSAParameters rsaParameters = rsaProvider.ExportParameters(true);
                return CreateRsaKeyFromParameters(rsaParameters);
            }
        }

        public static RsaKey CreateRsaKey()
        {
            // The size is fixed at 2048 bits. With Encrypt's PKCS#1 v1.5 padding this allows at
            // most 256 - 11 = 245 bytes of plaintext per call.
            return CreateRsaKey(2048);
        }

        private static RsaKey CreateRsaKeyFromParameters(RSAParameters rsaParameters)
        {
            var rsaKey = new RsaKey
                             {
                                 D = rsaParameters.D,
                                 Dp = rsaParameters.DP,
                                 Dq = rsaParameters.DQ,
                                 Exponent = rsaParameters.Exponent,
                                 InverseQ = rsaParameters.InverseQ,
                                 Modulus = rsaParameters.Modulus,
                                 P = rsaParameters.P,
                                 Q = rsaParameters.Q,
                             };
            return rsaKey;
        }

        /// <summary>
        /// Copies only modulus and exponent, so the result carries none of the private parts.
        /// </summary>
        private static RsaPublicKey CreateRsaPublicKeyFromParameters(RSAParameters rsaParameters)
        {
            var rsaKey = new RsaPublicKey
                             {
                                 Exponent = rsaParameters.Exponent,
                                 Modulus = rsaParameters.Modulus,
                             };
            return rsaKey;
        }

        private static RSAParameters RsaParametersFromRsaKey(RsaKey rsaKey)
        {
            var rsa = new RSAParameters
                          {
                              D = rsaKey.D,
                              DP = rsaKey.Dp,
                              DQ = rsaKey.Dq,
                              Exponent = rsaKey.Exponent,
                              InverseQ = rsaKey.InverseQ,
                              Modulus = rsaKey.Modulus,
                              P = rsaKey.P,
                              Q = rsaKey.Q,
                          };
            return rsa;
        }

        /// <summary>
        /// Leaves all private fields null, so a provider importing these parameters holds only a
        /// public key: it can encrypt but not decrypt.
        /// </summary>
        private static RSAParameters RsaParametersFromRsaKey(RsaPublicKey rsaKey)
        {
            var rsa = new RSAParameters
                          {
                              Exponent = rsaKey.Exponent,
                              Modulus = rsaKey.Modulus,
                          };
            return rsa;
        }

        public static byte[] Encrypt(byte[] dataToEncrypt, RsaPublicKey rsaPublicKey)
        {
            RSAParameters rsa = RsaParametersFromRsaKey(rsaPublicKey);

            using (var rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.ImportParameters(rsa);
                // false selects PKCS#1 v1.5 padding rather than OAEP, and Decrypt must use the
                // same setting. Input longer than the key allows, 245 bytes at 2048 bits, throws
                // CryptographicException.
                return rsaProvider.Encrypt(dataToEncrypt, false);
            }
        }

        public static byte[] Decrypt(byte[] dataEncrypted, RsaKey rsaPrivateKey)
        {
            // Needs the private components; the parameters are rebuilt from the RsaKey on every
            // call.
            RSAParameters rsa = RsaParametersFromRsaKey(rsaPrivateKey);

            using (var rsaProvider = new RSACryptoServiceProvider())
            {
                rsaProvider.ImportParameters(rsa);
                return rsaProvider.Decrypt(dataEncrypted, false);
            }
        }

        public static void ExportKeyToFileBase64(string filePathName, RsaKey rsaPrivateKey)
        {
            // Base64 text is pure ASCII, so Encoding.Default stores it unchanged under any
            // ASCII-compatible code page, and ImportKeyFromFileBase64 decodes it the same way.
            string base64 = System.Convert.ToBase64String(ExportKey(rsaPrivateKey));
            var byteKey = Encoding.Default.GetBytes(base64);
            // File.Create overwrites an existing file; the key length serves only as the buffer
            // size.
            using (FileStream stream = File.Create(filePathName, byteKey.Length))
            {
                stream.Write(byteKey, 0, byteKey.Length);
            }
        }

        public static void ExportKeyToFileBase64(string filePathName, RsaPublicKey rsaPublicKey)
        {
            string base64 = System.Convert.ToBase64String(ExportKey(rsaPublicKey));
            var byteKey = Encoding.Default.GetBytes(base64);
            using (FileStream stream = File.Create(filePathName, byteKey.Length))
            {
                stream.Write(byteKey, 0, byteKey.Length);
            }
        }

        public static void ExportKeyToFile(string filePathName, RsaKey rsaPrivateKey)
        {
            // Writes the binary blob as is, the format that ImportKeyFromFile expects.
            byte[] byteKey = ExportKey(rsaPrivateKey);
            using (FileStream stream = File.Create(filePathName, byteKey.Length))
            {
                stream.Write(byteKey, 0, byteKey.Length);
            }
        }

        /// <summary>
        /// Imports the parameters into a machine-store provider and exports them as a CryptoAPI
        /// blob. includingPrivate chooses between a private blob with every component and a public
        /// blob with only modulus and exponent.
        /// </summary>
        private static byte[] ExportKey(RSAParameters rsa, bool includingPrivate)
        {
            var cspParameters = new CspParameters(1) { Flags = CspProviderFlags.UseMachineKeyStore };
            // The World SID gets full control on the key security before the provider is
            // constructed, so the rule applies to the key container that provider opens; ImportKey
            // builds the same rule.
            var cryptoKeyAccessRule = new CryptoKeyAccessRule(_securityIdentifierWorld, CryptoKeyRights.FullControl, AccessControlType.Allow);
            cspParameters.CryptoKeySecurity = new CryptoKeySecurity();
            cspParameters.CryptoKeySecurity.SetAccessRule(cryptoKeyAccessRule);

            using (var rsaProvider = new RSACryptoServiceProvider(cspParameters))
            {
                rsaProvider.ImportParameters(rsa);
                return rsaProvider.ExportCspBlob(includingPrivate);
            }
        }

        public static byte[] ExportKey(RsaKey rsaPrivateKey)
        {
            return ExportKey(RsaParametersFromRsaKey(rsaPrivateKey), true);
        }

        public static byte[] ExportKey(RsaPublicKey rsaPublicKey)
        {
            return ExportKey(RsaParametersFromRsaKey(rsaPublicKey), false);
        }

        private static bool ImportKey(byte[] bytesBlob, bool includingPrivate, out RSAParameters rsa)
        {
            // A null blob yields empty parameters and false. A blob that is present but malformed
            // makes ImportCspBlob throw rather than return false.
            if(bytesBlob == null)
            {
                rsa = new RSAParameters();
                return false;
            }
            var cspParameters = new CspParameters(1) { Flags = CspProviderFlags.UseMachineKeyStore };
            var cryptoKeyAccessRule = new CryptoKeyAccessRule(_securityIdentifierWorld, CryptoKeyRights.FullControl, AccessControlType.Allow);
            cspParameters.CryptoKeySecurity = new CryptoKeySecurity();
            cspParameters.CryptoKeySecurity.SetAccessRule(cryptoKeyAccessRule);

            using (var rsaProvider = new RSACryptoServiceProvider(cspParameters))
            {
                rsaProvider.ImportCspBlob(bytesBlob);
                // Asking for private parameters from a public-only blob throws
                // CryptographicException, so each public overload passes the flag that matches its
                // key type.
                rsa = rsaProvider.ExportParameters(includingPrivate);
                return true;
            }
        }

        public static bool ImportKey(byte[] bytesBlob, out RsaKey rsaPrivateKey)
        {
            // The out key is set to null first, so it is defined on every false return.
            rsaPrivateKey = null;
            RSAParameters rsa;
            if (!ImportKey(bytesBlob, true, out rsa)) return false;
            rsaPrivateKey = CreateRsaKeyFromParameters(rsa);
            return true;
        }

        public static bool ImportKey(byte[] bytesBlob ,out RsaPublicKey rsaPublicKey)
        {
            rsaPublicKey = null;
            RSAParameters rsa;
            if (!ImportKey(bytesBlob, false, out rsa)) return false;
            rsaPublicKey = CreateRsaPublicKeyFromParameters(rsa);
            return true;
        }

        public static bool ImportKeyFromFileBase64(string filePathName, out RsaKey rsaPrivateKey)
        {
            rsaPrivateKey = null;
            byte[] fileBytes;
            if (!ReadFile(filePathName, out fileBytes)) return false;
            // Reverses ExportKeyToFileBase64: the file bytes become text through Encoding.Default,
            // then the Base64 text becomes the blob. Text that is not Base64 throws
            // FormatException.
            var keyBlob = System.Convert.FromBase64String(Encoding.Default.GetString(fileBytes));
            return ImportKey(keyBlob, out rsaPrivateKey);
        }

        public static bool ImportKeyFromFileBase64(string filePathName, out RsaPublicKey rsaPublicKey)
        {
            rsaPublicKey = null;
            byte[] fileBytes;
            if (!ReadFile(filePathName, out fileBytes)) return false;
            var keyBlob = System.Convert.FromBase64String(Encoding.Default.GetString(fileBytes));
            return ImportKey(keyBlob, out rsaPublicKey);
        }

        /// <summary>
        /// Returns false only when the file does not exist. Otherwise it reads into a buffer sized
        /// to the file length, and open or read errors propagate as exceptions.
        /// </summary>
        private static bool ReadFile(string filePathName, out byte[] bytesRead)
        {
            bytesRead = null;
            if (!File.Exists(filePathName)) return false;
            using (FileStream stream = File.Open(filePathName, FileMode.Open, FileAccess.Read))
            {
                var fileBytes = new byte[stream.Length];
                stream.Read(fileBytes, 0, fileBytes.Length);
                bytesRead = fileBytes;
            }
            return true;
        }

        public static bool ImportKeyFromFile(string filePathName, out RsaKey rsaPrivateKey)
        {
            // Expects the raw blob written by ExportKeyToFile, not the Base64 text form.
            rsaPrivateKey = null;
            byte[] fileBytes;
            if (!ReadFile(filePathName, out fileBytes)) return false;
            return ImportKey(fileBytes, out rsaPrivateKey);
        }

        public static bool ImportKeyFromFile(string filePathName, out RsaPublicKey rsaPublicKey)
        {
            rsaPublicKey = null;
            byte[] fileBytes;
            if (!ReadFile(filePathName, out fileBytes)) return false;
            return ImportKey(fileBytes, out rsaPublicKey);
        }
    }
}
