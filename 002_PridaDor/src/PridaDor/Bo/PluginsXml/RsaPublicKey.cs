namespace PridaDor.Bo.PluginsXml
{
    /// <summary>
    /// Plain XML form of the public key, separate from Bo.Core.RsaPublicKey.
    /// </summary>
    public class RsaPublicKey
    {
        public RsaPublicKey()
        {
        }

        public byte[] Exponent { get; set; }

        public byte[] Modulus { get; set; }
    }
}
