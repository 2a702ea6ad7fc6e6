/*
 * Asks for hardware bindings to be released from a license, choosing the path from the configured
 * protection scheme. Online and SemiOnline send an encrypted UnbindManyHardware request through
 * RequestClient, using the server's RSA public key and the project's AES key. Any other scheme
 * builds an Ok response locally without a network call. Both paths convert the service response
 * into a LocalUnbindManyHardware through ResponseCodeMapper. A null result means the license key
 * was empty or the request failed.
 */
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Exceptions;
using PridaDor.Services.Encryption;

internal sealed class HardwareUnbinder
{
	private readonly ProjectOptionsManualProtection _options;
	private readonly ProxySettings _proxySettings;

	public HardwareUnbinder(ProjectOptionsManualProtection options, ProxySettings proxySettings)
	{
		_options = options;
		_proxySettings = proxySettings;
	}

	private LocalUnbindManyHardware UnbindOnline(string licenseKey, PlatformBindings[] platformBindings)
	{
		if (string.IsNullOrEmpty(licenseKey))
		{
			return null;
		}

		// UnbindOnline is private and reached only through UnbindMany, which passes these two
		// schemes, so this throw is a guard against other callers.
		if (_options.ProtectionScheme != ProtectionScheme.Online
			&& _options.ProtectionScheme != ProtectionScheme.SemiOnline)
		{
			throw new MelreRixException(ResourceCache.GetString(656750826));
		}

		var request = new UnbindManyHardwareRequest
		{
			ClientRsaPublicKey = null,
			PlatformsBindings = platformBindings,
			LicenseCode = licenseKey
		};

		RsaPublicKey serverKey;
		// The server key is imported from the options on every call, and nothing is cached between
		// requests.
		RsaService.ImportKey(_options.RsaPublicKeyBlob, out serverKey);

		var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);

		var serviceClient = new RequestClient(_options.PlatformType, _proxySettings);
		object result;
		// A false result here covers transport and service failures alike; the caller gets null
		// and no reason.
		if (!serviceClient.TryExecuteRequest(RequestType.UnbindManyHardware, request, aesKey, serverKey,
			_options.Version, out result))
		{
			return null;
		}

		// The cast relies on RequestClient returning an UnbindManyHardwareResponse for
		// RequestType.UnbindManyHardware.
		var response = (UnbindManyHardwareResponse) result;
		var localResponse = ToLocalResponse(response);

		return localResponse;
	}

	private LocalUnbindManyHardware UnbindOffline(string licenseKey)
	{
		if (string.IsNullOrEmpty(licenseKey))
		{
			return null;
		}

		if (_options.ProtectionScheme != ProtectionScheme.Offline)
		{
			throw new MelreRixException(ResourceCache.GetString(656750826));
		}

		// The response message is the text of the Ok enum value.
		var response = new UnbindManyHardwareResponse(UnbindHardwareResponseCode.Ok.ToString(),
			UnbindHardwareResponseCode.Ok);
		var localResponse = ToLocalResponse(response);

		return localResponse;
	}

	public LocalUnbindManyHardware UnbindMany(string licenseKey, PlatformBindings[] platformBindings)
	{
		// Every scheme other than SemiOnline and Online goes offline, where only Offline is
		// accepted and others throw.
		switch (_options.ProtectionScheme)
		{
			case ProtectionScheme.SemiOnline:
			case ProtectionScheme.Online:
			{
				return UnbindOnline(licenseKey, platformBindings);
			}
			default:
			{
				return UnbindOffline(licenseKey);
			}
		}
	}

	private LocalUnbindManyHardware ToLocalResponse(UnbindManyHardwareResponse response)
	{
		var localizedResponse = new LocalUnbindManyHardware();
		var unbindHardwareResponses = new System.Collections.Generic.List<LocalUnbindHardwareResult>();
		// Each result keeps its message; only the response code is mapped to its local form.
		foreach (var unbindHardwareResult in response.UnbindResults)
		{
			unbindHardwareResponses.Add(new LocalUnbindHardwareResult(
				unbindHardwareResult.Message, ResponseCodeMapper.MapUnbindResponseCode(unbindHardwareResult.ResponseCode)));
		}

		localizedResponse.UnbindResults = unbindHardwareResponses.ToArray();

		return localizedResponse;
	}
}
