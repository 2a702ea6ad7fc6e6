using System;
using System.IO;

/// <summary>
/// File reads and writes that report failure as false instead of throwing. Certificate files
/// hold the envelope text as it is.
/// </summary>
internal static class CertificateFile
{
	public static bool TryReadAllBytes(string path, out byte[] bytes)
	{
		bytes = null;
		try
		{
			bytes = File.ReadAllBytes(path);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}

	public static bool TryWriteAllBytes(string path, byte[] bytes)
	{
		try
		{
			File.WriteAllBytes(path, bytes);
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
