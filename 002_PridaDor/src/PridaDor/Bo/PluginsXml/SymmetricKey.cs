/*
 * XML form of a symmetric key, holding Key and Vector byte arrays, which XmlSerializer writes as
 * base64.
 */
namespace PridaDor.Bo.PluginsXml
{
    public class SymmetricKey
    {
        public SymmetricKey()
        {
        }

        public byte[] Key { get; set; }

        public byte[] Vector { get; set; }
    }
}
