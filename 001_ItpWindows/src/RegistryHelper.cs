/// <summary>
/// Static wrappers that open a subkey under a given root, act on one string value, and dispose the
/// key. Each returns false when the subkey cannot be obtained.
/// </summary>
internal sealed class RegistryHelper
{
    public RegistryHelper()
    {
    }
    public static bool SetRegistryValue(Microsoft.Win32.RegistryKey root, string subKeyName, string valueName, string value)
    {
        // CreateSubKey opens the subkey if it exists and otherwise creates it, so the first write
        // works without any setup.
        using (var key = root.CreateSubKey(subKeyName, Microsoft.Win32.RegistryKeyPermissionCheck.Default))
        {
            if (key == null)
            {
                return false;
            }
            key.SetValue(valueName, value);
            return true;
        }
    }
    public static bool TryGetRegistryValue(Microsoft.Win32.RegistryKey root, string subKeyName, string valueName, out string value)
    {
        value = string.Empty;
        using (var key = root.OpenSubKey(subKeyName, Microsoft.Win32.RegistryKeyPermissionCheck.Default))
        {
            if (key == null)
            {
                return false;
            }
            // A missing value gives null and a false result, while a value of a non-string type
            // makes this cast throw InvalidCastException.
            value = (string) key.GetValue(valueName);
            return value != null;
        }
    }
    public static bool DeleteRegistryValue(Microsoft.Win32.RegistryKey root, string subKeyName, string valueName)
    {
        using (var key = root.OpenSubKey(subKeyName, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
        {
            if (key == null)
            {
                return false;
            }
            // DeleteValue throws ArgumentException when valueName is absent; it does not return
            // false.
            key.DeleteValue(valueName);
            return true;
        }
    }
}
