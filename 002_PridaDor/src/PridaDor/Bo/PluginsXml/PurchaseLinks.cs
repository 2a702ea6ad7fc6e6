/*
 * Four purchase destination strings, covering licenses and renewals, each in an online and an
 * offline form; each is serialized as an XML element.
 */
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class PurchaseLinks
    {
        public PurchaseLinks()
        {
        }

        public string Licenses { get; set; }

        public string Renewals { get; set; }

        public string OfflineLicenses { get; set; }

        public string OfflineRenewals { get; set; }
    }
}
