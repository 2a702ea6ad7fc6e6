namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// The client key pair kept between writing a request certificate and reading its response.
    /// </summary>
    public class LocalRsaKey
    {
        public LocalRsaKey()
        {
        }

        public LocalRsaKey(RsaKey rsaKey, PlatformBindings currentBindings)
        {
            RsaKey = rsaKey;
            CurrentBindings = currentBindings;
        }

        public RsaKey RsaKey { get; set; }

        public PlatformBindings CurrentBindings { get; set; }
    }
}
