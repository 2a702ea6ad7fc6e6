/*
 * Stores proxy settings in a file encoded by EncryptedRequestCodec with a symmetric key fixed in
 * the class, and reads them back the same way. Load and Save share that key, so Load can read a
 * file written by Save. A missing, unreadable or undecodable file yields default settings with no
 * proxy rather than an error.
 */
using System.IO;
using System.Text;
using System.Xml.Serialization;
using PridaDor.Bo.Core;

namespace PridaDor.Services
{
    public class ProxySettingsService
    {
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(ProxySettings));

        private readonly SymmetricKey _symmetricKey = new SymmetricKey
            {
                Key = Encoding.ASCII.GetBytes("PLACEHOLDER_KEY_24_BYTES"),
                Vector = Encoding.ASCII.GetBytes("PLACEHOLDER_IV16"),
            };

        public ProxySettings Load(string filePathName)
        {
            if (!File.Exists(filePathName))
            {
                return GetDefault();
            }

            byte[] bytes;
            if (!CertificateFile.TryReadAllBytes(filePathName, out bytes)) return GetDefault();

            object obj;
            if (!EncryptedRequestCodec.TryParseRequestMessage(Serializer, bytes, _symmetricKey, out obj))
                return GetDefault();
            return (ProxySettings)obj;
        }

        public bool Save(string filePathName, ProxySettings proxySettings)
        {
            var bytes = EncryptedRequestCodec.CreateRequestMessage(Serializer, proxySettings, _symmetricKey);
            return CertificateFile.TryWriteAllBytes(filePathName, bytes);
        }

        /// <summary>
        /// Returns a new object on each call, so callers may change the returned settings freely.
        /// </summary>
        private ProxySettings GetDefault()
        {
            return new ProxySettings {ProxyType = Constants.ProxyType.NoProxy};
        }
    }
}
