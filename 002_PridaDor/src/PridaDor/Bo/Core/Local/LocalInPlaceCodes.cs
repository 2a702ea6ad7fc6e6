namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// MD5 hashes (base64) of the licence and renewal files already sent to the server.
    /// </summary>
    public class LocalInPlaceCodes
    {
        public string HashLicense { get; set; }

        public string[] HashRenewals { get; set; }
    }
}
