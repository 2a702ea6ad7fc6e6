using System;
using System.Runtime.InteropServices;

/// <summary>
/// kernel32 calls. Where an entry point is not available the call does nothing and gives false.
/// </summary>
internal static class Kernel32Native
{
    [DllImport("kernel32.dll", EntryPoint = "AttachConsole", SetLastError = true)]
    private static extern bool AttachConsoleNative(int processId);

    [DllImport("kernel32.dll", EntryPoint = "DeleteFileW", CharSet = CharSet.Unicode, SetLastError = true)]
    private static extern bool DeleteFileNative(string fileName);

    public static bool AttachConsole(int processId)
    {
        try
        {
            return AttachConsoleNative(processId);
        }
        catch (EntryPointNotFoundException)
        {
            return false;
        }
        catch (DllNotFoundException)
        {
            return false;
        }
    }

    /// <summary>
    /// Deletes a file or an alternate stream such as "file:Zone.Identifier".
    /// </summary>
    public static bool DeleteFile(string fileName)
    {
        try
        {
            return DeleteFileNative(fileName);
        }
        catch (EntryPointNotFoundException)
        {
            return false;
        }
        catch (DllNotFoundException)
        {
            return false;
        }
    }
}
