using System;
using System.Runtime.InteropServices;

/// <summary>
/// wininet's proxy query, read by ProxyDetector.
/// </summary>
internal static class InternetNative
{
    [DllImport("wininet.dll", EntryPoint = "InternetQueryOptionA", CharSet = CharSet.Ansi, SetLastError = true)]
    public static extern bool InternetQueryOption(IntPtr hInternet, int option, IntPtr buffer, ref int size);

    /// <summary>
    /// INTERNET_PROXY_INFO: access type, proxy list and bypass list.
    /// </summary>
    [StructLayout(LayoutKind.Sequential)]
    public struct ProxyInfo
    {
        public int accessType;
        public IntPtr proxy;
        public IntPtr proxyBypass;
    }
}
