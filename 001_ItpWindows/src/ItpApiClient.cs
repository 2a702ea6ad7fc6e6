using PridaDor.Services.Local;

namespace ItpApiPlatformWindows {
    /// <summary>
    /// The client a program creates: the Windows client working from the program's own folder.
    /// </summary>
    public class ItpApiClient : ItpWindows.ItpClientWindows {
        public ItpApiClient() : base(FoldersService.WorkingFolder) {
        }
    }
}
