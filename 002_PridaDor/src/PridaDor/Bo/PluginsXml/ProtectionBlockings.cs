/*
 * Boolean flags, each serialized as an XML element, one per detected condition, such as a changed
 * checksum, a debugger, a memory dumper or a virtual machine.
 */
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class ProtectionBlockings
    {
        public ProtectionBlockings()
        {
        }

        public bool ChecksumChanged { get; set; }

        public bool DebuggerDetected { get; set; }

        public bool MemoryDumperDetected { get; set; }

        /// <summary>
        /// In case if OEP was changed
        /// </summary>
        public bool OriginalEntryPointChanged { get; set; }

        public bool InsideVirtualMachineDetected { get; set; }
    }
}
