/// <summary>
/// Keeps a launch counter for each GUID under a current-user registry key. The count is stored as
/// Base64 of its decimal text in the system default encoding. IncrementLaunchCount reads the count,
/// adds one and writes it back, while ShouldRun reads it to decide whether this launch falls on an
/// interval.
/// </summary>
internal static class LaunchTracker
{
    private static string GetValueName(System.Guid id) => string.Format(Strings.Decode(-1776055312), id.ToString(Strings.Decode(-1776055372)));
    private static string EncodeCount(int count) => System.Convert.ToBase64String(System.Text.Encoding.Default.GetBytes(count.ToString(System.Globalization.CultureInfo.InvariantCulture)));
    public static bool IncrementLaunchCount(System.Guid id)
    {
        int count;
        if (!TryGetLaunchCount(id, out count))
        {
            // Only unparseable stored text resets the count to 1. A missing value returns success
            // with count 1, so the first write stores 2.
            count = 1;
        }
        else
        {
            count++;
        }
        return RegistryHelper.SetRegistryValue(Microsoft.Win32.Registry.CurrentUser, Strings.Decode(-1776055542), GetValueName(id), EncodeCount(count));
    }
    public static bool ShouldRun(System.Guid id, int interval)
    {
        int count;
        if (!TryGetLaunchCount(id, out count))
        {
            return true;
        }
        // Passes when count is a multiple of interval: with interval 3, counts 3, 6 and 9 pass. An
        // interval of 0 throws DivideByZeroException.
        if ((count % interval) == 0)
        {
            return true;
        }
        return false;
    }
    private static bool TryGetLaunchCount(System.Guid id, out int count)
    {
        count = 1;
        string stored;
        if (!RegistryHelper.TryGetRegistryValue(Microsoft.Win32.Registry.CurrentUser, Strings.Decode(-1776055542), GetValueName(id), out stored))
        {
            return true;
        }
        try
        {
            string decoded = System.Text.Encoding.Default.GetString(System.Convert.FromBase64String(stored));
            count = System.Convert.ToInt32(decoded);
        }
        catch (System.Exception)
        {
            // Bad Base64 or non-numeric text returns false, and count keeps the 1 assigned before
            // the try.
            return false;
        }
        return true;
    }
}
