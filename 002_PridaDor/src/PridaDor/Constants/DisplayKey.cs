/*
 * Display value key strings per target, kept apart from BindingKey. WindowsUser adds UserName to
 * the ComputerName and LocalIpV4 keys of WindowsComputer.
 */
namespace PridaDor.Constants
{
    public class DisplayKey
    {
        public class MobileAndroid
        {
            /// <summary>
            /// The name and value differ here: the stored key is "Account", not "AccountName".
            /// </summary>
            public const string AccountName = "Account";
        }

        public class WindowsComputer
        {
            public const string ComputerName = "ComputerName";
            public const string LocalIpV4 = "LocalIpV4";
        }

        public class WindowsU3
        {
            public const string DriveName = "DriveName";
        }

        public class WindowsUser
        {
            public const string ComputerName = "ComputerName";
            public const string UserName = "UserName";
            public const string LocalIpV4 = "LocalIpV4";
        }
    }
}
