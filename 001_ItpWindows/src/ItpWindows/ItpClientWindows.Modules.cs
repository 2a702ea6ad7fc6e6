using System.IO;
using PridaDor.Bo.Core;

namespace ItpWindows {
    public partial class ItpClientWindows {
        /// <summary>
        /// The modules this build ships beside the program. Their CRC is 0, which checks that
        /// they exist without an integrity check: the build cannot know its own checksum.
        /// </summary>
        private SupportModuleData[] GetSupportModules() {
            return new[] {
                new SupportModuleData("PridaDor.dll", 0),
                new SupportModuleData("ItpApiPlatformWindows.dll", 0)
            };
        }

        /// <summary>
        /// Removes the downloaded-file mark (the Zone.Identifier stream) from the program's files,
        /// so modules and pages are not treated as coming from the Internet. Where the call is not
        /// available the files are left as they are.
        /// </summary>
        private void DeleteUntrustedZoneInformation() {
            foreach (var file in Directory.GetFiles(WorkingFolder)) {
                Kernel32Native.DeleteFile(file + ":Zone.Identifier");
            }
        }
    }
}
