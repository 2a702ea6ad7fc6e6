using System.Configuration;

namespace TelvoRix.Properties
{
    /// <summary>
    /// The program's settings. LicenseCode is a sample code that Register sends as it is; it is
    /// not a valid licence.
    /// </summary>
    internal sealed class Settings : ApplicationSettingsBase
    {
        public static Settings Default { get; } = (Settings)Synchronized(new Settings());

        [UserScopedSetting]
        [DefaultSettingValue("TELVORIX-SAMPLE-0001")]
        public string LicenseCode
        {
            get { return (string)this["LicenseCode"]; }
            set { this["LicenseCode"] = value; }
        }
    }
}
