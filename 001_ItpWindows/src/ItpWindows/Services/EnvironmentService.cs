/*
 * Queries WMI's Win32_ComputerSystem and reports a virtual machine when any returned object's
 * manufacturer and model both match one stored signature. Matching lowercases the WMI values and
 * tests whether the signature text contains them.
 */
using System;
using System.Collections.Generic;
using System.Management;

namespace ItpWindows.Services {
    public class EnvironmentService {
        /// <summary>
        /// A null field in a signature accepts any value for that property, so the third entry
        /// matches on model alone.
        /// </summary>
        private readonly List<VirtualMachineSignature> _virtualMachineSignatures = new() {
            new VirtualMachineSignature("manufacturer", "microsoft corporation"),
            new VirtualMachineSignature("manufacturer", null),
            new VirtualMachineSignature(null, "virtualbox")
        };

        public bool IsVirtual() {
            var searcher = new ManagementObjectSearcher("Select * from Win32_ComputerSystem");
            try {
                using ( var moc = searcher.Get() ) {
                    foreach ( var managementBaseObject in moc ) {
                        if ( CheckManagementInfo(managementBaseObject["Manufacturer"], managementBaseObject["Model"]) ) {
                            return true;
                        }
                    }
                }
            }
            finally {
                // The searcher is disposed here on every path, including the early return and a
                // throwing query. Exceptions from WMI still propagate to the caller.
                searcher.Dispose();
            }

            return false;
        }

        private bool CheckManagementInfo(object manufacturer, object model) {
            // Missing WMI values become empty strings before they are compared.
            var manufacturerLowerCase = manufacturer != null ? manufacturer.ToString().ToLower() : string.Empty;
            var modelLowerCase = model != null ? model.ToString().ToLower() : string.Empty;

            foreach ( var signature in _virtualMachineSignatures ) {
                if ( ( signature.Manufacturer == null || ( signature.Manufacturer != null && signature.Manufacturer.Contains(manufacturerLowerCase) ) ) &&
                     ( signature.Model == null || ( signature.Model != null && signature.Model.Contains(modelLowerCase) ) ) ) {
                    return true;
                }
            }

            return false;
        }

        internal sealed class VirtualMachineSignature {
            public VirtualMachineSignature(string manufacturer, string model) {
                Manufacturer = manufacturer;
                Model = model;
            }

            public string Manufacturer { get; private set; }
            public string Model { get; private set; }
        }
    }
}
