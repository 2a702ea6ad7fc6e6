/*
 * Holds the parts of an RSA key as raw byte arrays named like the members of .NET's RSAParameters:
 * the public Modulus and Exponent plus the private D, P, Q, Dp, Dq and InverseQ. Every array
 * starts null and is set freely, with no length or consistency checks. ToPublicKey extracts just
 * the public pair, so it can be passed on without the private parts.
 */
namespace PridaDor.Bo.Core
{
    public class RsaKey
    {
        private byte[] d;
        private byte[] dp;
        private byte[] dq;
        private byte[] exponent;
        private byte[] inverseQ;
        private byte[] modulus;
        private byte[] p;
        private byte[] q;

        public RsaKey()
        {
        }

        public byte[] D
        {
            get { return this.d; }
            set { this.d = value; }
        }

        public byte[] Dp
        {
            get { return this.dp; }
            set { this.dp = value; }
        }

        public byte[] Dq
        {
            get { return this.dq; }
            set { this.dq = value; }
        }

        public byte[] Exponent
        {
            get { return this.exponent; }
            set { this.exponent = value; }
        }

        public byte[] InverseQ
        {
            get { return this.inverseQ; }
            set { this.inverseQ = value; }
        }

        public byte[] Modulus
        {
            get { return this.modulus; }
            set { this.modulus = value; }
        }

        public byte[] P
        {
            get { return this.p; }
            set { this.p = value; }
        }

        public byte[] Q
        {
            get { return this.q; }
            set { this.q = value; }
        }

        /// <summary>
        /// The new object gets the same array instances, not copies of their bytes, so later
        /// in-place edits to this key's Modulus or Exponent show through the public key as well.
        /// </summary>
        public RsaPublicKey ToPublicKey()
        {
            return new RsaPublicKey()
                       {
                           Exponent = Exponent,
                           Modulus = Modulus
                       };
        }
    }
}
