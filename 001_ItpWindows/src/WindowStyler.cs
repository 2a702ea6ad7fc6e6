using System;
using System.Runtime.InteropServices;

/// <summary>
/// Gives a window the system's visual theme. Where uxtheme is not available the window keeps
/// its classic look.
/// </summary>
internal static class WindowStyler
{
    [DllImport("uxtheme.dll", CharSet = CharSet.Unicode)]
    private static extern int SetWindowTheme(IntPtr hwnd, string subAppName, string subIdList);

    public static void EnableThemesSupport(IntPtr hwnd)
    {
        try
        {
            SetWindowTheme(hwnd, "Explorer", null);
        }
        catch (DllNotFoundException)
        {
        }
        catch (EntryPointNotFoundException)
        {
        }
    }
}
