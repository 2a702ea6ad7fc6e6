/*
 * Key and Vector byte arrays for a symmetric cipher. Both are mutable, start null and have no
 * length checks.
 */
namespace PridaDor.Bo.Core
{
    public class SymmetricKey
    {
        private byte[] key;
        private byte[] vector;

        public SymmetricKey()
        {
        }

        public byte[] Key
        {
            get { return this.key; }
            set { this.key = value; }
        }

        public byte[] Vector
        {
            get { return this.vector; }
            set { this.vector = value; }
        }
    }
}
