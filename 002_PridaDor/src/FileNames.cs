/// <summary>
/// Names of the files kept in the per-version and proxy folders; each store has its own.
/// </summary>
internal static class FileNames
{
	public static string GetActivationFileName() { return "activation.dat"; }

	public static string GetLicenseFileName() { return "license.dat"; }

	public static string GetInPlaceCodesFileName() { return "inplace.dat"; }

	public static string GetLicenseValidationFileName() { return "validation.dat"; }

	public static string GetConnectionsFileName() { return "connections.dat"; }

	public static string GetUpdatesFileName() { return "updates.dat"; }

	public static string GetProxyFileName() { return "proxy.dat"; }

	/// <summary>
	/// The key of a pending activation request certificate.
	/// </summary>
	public static string GetRsaKeyFileName() { return "activation.key"; }

	/// <summary>
	/// The key of a pending renewal request certificate.
	/// </summary>
	public static string GetClientKeysFileName() { return "renewal.key"; }

	/// <summary>
	/// The key of a pending registration request certificate.
	/// </summary>
	public static string GetRegistrationKeyFileName() { return "registration.key"; }
}
