/*
 * Product version as two XML attribute strings, a public one and an internal one, both kept
 * unparsed.
 */
using System;
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class PublicProductVersion
    {
        public PublicProductVersion()
        {
        }

        [XmlAttribute]
        public string Version { get; set; }

        [XmlAttribute]
        public string VersionInternal { get; set; }
    }
}
