namespace PridaDor.Bo.PluginsXml
{
    /// <summary>
    /// Services and servers are listed separately, so any service may be matched with any server.
    /// Either array is null when its element is absent.
    /// </summary>
    public class RemoteServices
    {
        public RemoteServices()
        {
        }

        /// <summary>
        /// List of supported services
        /// In fact protocol supporting
        /// </summary>
        public LicenseService[] LicenseServices { get; set; }

        /// <summary>
        /// List of servers at which these services are placed
        /// </summary>
        public LicenseServer[] LicenseServers { get; set; }
    }
}
