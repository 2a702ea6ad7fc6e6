/*
 * One shared XmlSerializer for LocalProductUpdateInfo arrays, created once when the type
 * initializes and then reused.
 */
using System.Xml.Serialization;

using PridaDor.Bo.Core.Local;

namespace PridaDor.Constants
{
    public static class XmlSerializers
    {
        public static XmlSerializer LocalProductUpdateInfos =
            new XmlSerializer(typeof(LocalProductUpdateInfo[]));
    }
}
