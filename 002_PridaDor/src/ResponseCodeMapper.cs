using System;
using PridaDor.Bo.Core;
using PridaDor.Constants;

/// <summary>
/// Server codes to client codes. The client enums repeat the server enums in the same order, so
/// a cast keeps the meaning, except for unbinding, whose client enum has WrongRequest in second
/// place and is mapped by name.
/// </summary>
internal static class ResponseCodeMapper
{
	public static ClientActivationResponseCode ReturnClientActivationResponseCode(ActivationResponseCode code)
	{
		return (ClientActivationResponseCode)code;
	}

	public static ClientRegistrationResponseCode ConvertToClient(RegistrationResponseCode code)
	{
		return (ClientRegistrationResponseCode)code;
	}

	public static ClientLicenseValidationResponseCode ConvertToClient(LicenseValidationResponseCode code)
	{
		return (ClientLicenseValidationResponseCode)code;
	}

	public static ClientRenewalResponseCode ConvertToClient(RenewalResponseCode code)
	{
		return (ClientRenewalResponseCode)code;
	}

	public static ClientSubscribeForNewsResponseCode MapSubscribeResponseCode(SubscribeForNewsResponseCode code)
	{
		return (ClientSubscribeForNewsResponseCode)code;
	}

	public static ClientCheckUpdatesResponseCode ToClientResponseCode(CheckUpdatesResponseCode code)
	{
		return (ClientCheckUpdatesResponseCode)code;
	}

	public static ClientDeregisterSoftwareResponseCode MapUnbindResponseCode(UnbindHardwareResponseCode code)
	{
		return (ClientDeregisterSoftwareResponseCode)Enum.Parse(typeof(ClientDeregisterSoftwareResponseCode), code.ToString());
	}
}
