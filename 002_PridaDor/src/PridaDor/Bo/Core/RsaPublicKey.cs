/*
 * Public half of an RSA key, holding the Modulus and Exponent byte arrays; both are null until
 * RsaKey.ToPublicKey or a caller sets them.
 */
namespace PridaDor.Bo.Core
{
    public class RsaPublicKey
    {
        private byte[] exponent;
        private byte[] modulus;

        public RsaPublicKey()
        {
        }

        public byte[] Exponent
        {
            get { return this.exponent; }
            set { this.exponent = value; }
        }

        public byte[] Modulus
        {
            get { return this.modulus; }
            set { this.modulus = value; }
        }
    }
}
