/*
 * Sends a licence code and this machine's bindings to the licensing server as a LicenseValidation
 * request, with no client public key. It turns the answer into a LocalLicenseValidation stamped
 * with the current UTC time. The server RSA key and the symmetric key are read from the options on
 * each call.
 */
using System;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services.Encryption;

internal sealed class LicenseValidationService
{
	private readonly ProjectOptionsManualProtection _options;
	private readonly ProxySettings _proxySettings;

	public LicenseValidationService(ProjectOptionsManualProtection options, ProxySettings proxySettings)
	{
		_options = options;
		_proxySettings = proxySettings;
	}

	/// <summary>
	/// Asks the server whether the licence may still be used on this machine. Null when no answer
	/// came.
	/// </summary>
	public LocalLicenseValidation Validate(string licenseCode, PlatformBindings platformBindings)
	{
		var request = new LicenseValidationRequest
		{
			ClientRsaPublicKey = null,
			LicenseCode = licenseCode,
			PlatformBindings = platformBindings
		};

		RsaPublicKey serverKey;
		RsaService.ImportKey(_options.RsaPublicKeyBlob, out serverKey);

		var serviceClient = new RequestClient(_options.PlatformType, _proxySettings);
		object result;
		if (!serviceClient.TryExecuteRequest(RequestType.LicenseValidation, request, KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey),
			serverKey, _options.Version, out result))
		{
			// A failed request returns null rather than a refusal code, so callers must tell no
			// answer apart from a negative one.
			return null;
		}

		var response = (LicenseValidationResponse) result;
		return new LocalLicenseValidation
		{
			ClientResponseCode = ResponseCodeMapper.ConvertToClient(response.ResponseCode),
			Message = response.Message,
			Date = DateTime.UtcNow,
			LicenseInfo = response.LicenseInfo
		};
	}
}
