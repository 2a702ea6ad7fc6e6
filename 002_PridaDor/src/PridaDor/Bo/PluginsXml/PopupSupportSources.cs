/*
 * XML form of popup support data: SupportType as an attribute and SupportSource as an element.
 */
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class PopupSupportSources
    {
        public PopupSupportSources()
        {
        }

        [XmlAttribute]
        public PopupSupportType SupportType { get; set; }

        public string SupportSource { get; set; }
    }
}
