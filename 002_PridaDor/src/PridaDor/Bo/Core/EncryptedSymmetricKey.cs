namespace PridaDor.Bo.Core
{
    /// <summary>
    /// A symmetric key as the server sends it, encrypted; the client only stores it.
    /// </summary>
    public class EncryptedSymmetricKey
    {
        public byte[] EncryptedKey { get; set; }

        public byte[] Vector { get; set; }
    }
}
