/*
 * XML-serialized description of a license server: Id and Version are written as attributes, and
 * Host as a child element.
 */
using System;
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class LicenseServer
    {
        public LicenseServer()
        {
        }

        [XmlAttribute]
        public int Id { get; set; }

        [XmlAttribute]
        public int Version { get; set; }

        public string Host { get; set; }

    }
}
