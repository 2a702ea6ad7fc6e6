/*
 * Folder names built by plain string joining with no path separator. Popups.Root is ClientRoot +
 * "Popups", which gives "MelreRixPopups", and Skins then becomes "MelreRixPopupsSkins".
 */
namespace PridaDor.Constants
{
    public static class Folders
    {
        public static string ClientRoot = "MelreRix";

        public class Popups
        {
            public static string Root = ClientRoot + "Popups";

            public static string Skins = Root + "Skins";

            public static string Settings = Root + "Settings";

            public static string Images = Root + "Images";

            public static string Languages = Root + "Lang";
        }

    }
}
