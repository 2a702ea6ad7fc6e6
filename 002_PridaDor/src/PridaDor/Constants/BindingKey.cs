/*
 * Groups binding key strings by target as nested classes of constants: an Android device, a
 * Windows computer, WindowsU3 drive properties and a Windows user. Each constant's value equals
 * its name, and names are shared across targets, so the same string can appear under several
 * groups.
 */
namespace PridaDor.Constants
{
    public class BindingKey
    {
        public class MobileAndroid
        {
            /// <summary>
            /// These are const, so their values are copied into calling assemblies at compile time;
            /// changing one means rebuilding those callers.
            /// </summary>
            public const string Id = "Id";
        }

        public class WindowsComputer
        {
            public const string Bios = "Bios";
            public const string Motherboard = "Motherboard";
            public const string Processor = "Processor";
            public const string Hdd = "Hdd";
            public const string VideoCard = "VideoCard";
            public const string SoundCards = "SoundCards";
            public const string WindowsLicense = "WindowsLicense";
        }

        public class WindowsU3
        {
            public const string DriveSerial = "DriveSerial";
            public const string DriveLabel = "DriveLabel";
            public const string DriveType = "DriveType";
            public const string DriveFormat = "DriveFormat";
        }

        /// <summary>
        /// Has the same keys as WindowsComputer except that UserName replaces SoundCards. Each key
        /// the two share has an identical string value.
        /// </summary>
        public class WindowsUser
        {
            public const string Bios = "Bios";
            public const string Motherboard = "Motherboard";
            public const string Processor = "Processor";
            public const string Hdd = "Hdd";
            public const string UserName = "UserName";
            public const string VideoCard = "VideoCard";
            public const string WindowsLicense = "WindowsLicense";
        }

    }
}
