/// <summary>
/// Reads the system proxy setting through InternetQueryOption with a null handle and option 38, in
/// two calls: the first gets the needed size, and the second fills a CoTaskMem buffer of that size.
/// The returned proxy string is split at its first colon into the address and port of a ProxyHost.
/// On any failure the caller still gets a ProxyHost, holding whatever fields were set before the
/// failure.
/// </summary>
internal static class ProxyDetector
{
    public static PridaDor.Bo.Core.ProxyHost DetectProxy()
    {
        var buffer = System.IntPtr.Zero;
        var result = new PridaDor.Bo.Core.ProxyHost();
        string proxy;
        int separator;
        try
        {
            InternetNative.ProxyInfo info;
            int size = 0;
            InternetNative.InternetQueryOption(System.IntPtr.Zero, 38, System.IntPtr.Zero, ref size);
            // The sizing call is expected to fail with error 122; any other outcome returns the
            // empty ProxyHost.
            if (System.Runtime.InteropServices.Marshal.GetLastWin32Error() != 122)
            {
                return result;
            }
            buffer = System.Runtime.InteropServices.Marshal.AllocCoTaskMem(size);
            if (buffer == System.IntPtr.Zero)
            {
                return result;
            }
            if (InternetNative.InternetQueryOption(System.IntPtr.Zero, 38, buffer, ref size))
            {
                info = (InternetNative.ProxyInfo) System.Runtime.InteropServices.Marshal.PtrToStructure(buffer, typeof(InternetNative.ProxyInfo));
                if (info.proxy != System.IntPtr.Zero)
                {
                    proxy = System.Runtime.InteropServices.Marshal.PtrToStringAnsi(info.proxy);
                    if (string.IsNullOrEmpty(proxy))
                    {
                        return result;
                    }
                    separator = proxy.IndexOf(':');
                    // Only the host:port form is parsed: "proxy:8080" gives Address "proxy" and
                    // Port 8080. With no colon, or a leading colon, the result stays empty. A
                    // non-numeric port throws into the catch after Address has already been set.
                    if (separator > 0)
                    {
                        result.Address = proxy.Substring(0, separator);
                        result.Port = System.Convert.ToInt32(proxy.Substring(separator + 1, (proxy.Length - (separator + 1))));
                    }
                }
            }
        }
        catch (System.Exception exception)
        {
            System.Console.WriteLine(exception.Message);
        }
        finally
        {
            // Frees the buffer on every exit path, including the early returns after allocation.
            if (buffer != System.IntPtr.Zero)
            {
                System.Runtime.InteropServices.Marshal.FreeCoTaskMem(buffer);
            }
        }
        return result;
    }
}
