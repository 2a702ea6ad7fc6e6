/*
 * Trial settings from XML: Enabled as an attribute, the length in TrialMinutes as a long, and a
 * launch cap given by LimitOfLaunches together with LaunchesQuantity.
 */
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class TrialPeriod
    {
        public TrialPeriod()
        {
        }

        [XmlAttribute]
        public bool Enabled { get; set; }

        public long TrialMinutes { get; set; }

        public bool LimitOfLaunches { get; set; }

        public int LaunchesQuantity { get; set; }

        public bool NewTrialEachVersion { get; set; }

        public bool DeleteTrialDataOnUninstall { get; set; }
    }
}
