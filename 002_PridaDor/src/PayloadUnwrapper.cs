/// <summary>
/// Takes the clear text out of a decrypted offline code. The codes carry no wrapper around the
/// text, so the payload is the decrypted bytes as they are.
/// </summary>
internal static class PayloadUnwrapper
{
	public static bool Unwrap(byte[] decrypted, out byte[] payload)
	{
		payload = decrypted;
		return payload != null;
	}
}
