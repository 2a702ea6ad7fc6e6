namespace PridaDor.Bo.PluginsXml
{
    /// <summary>
    /// Data about remote licensing service
    /// </summary>
    public class LicenseService
    {
        /// <summary>
        /// Parameterless constructor required by XmlSerializer.
        /// </summary>
        public LicenseService()
        {
        }

        /// <summary>
        /// Protocol version
        /// </summary>
        [System.Xml.Serialization.XmlAttribute]
        public int Version { get; set; }

        /// <summary>
        /// Relative url without server name.
        /// </summary>
        public string RelativeUrl { get; set; }
    }
}
