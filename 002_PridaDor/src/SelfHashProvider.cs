/// <summary>
/// The project options of the demo program, fixed at protection time like the rest of a
/// protected build: the key and vector that decrypt them and the encrypted options XML, all base64.
/// </summary>
internal static class SelfHashProvider
{
	public static string GetProjectOptionsKey()
	{
		return "KEY";
	}

	public static string GetProjectOptionsVector()
	{
		return "IV";
	}

	public static string GetProjectOptionsEncrypted()
	{
		return "OPTIONS";
	}
}
