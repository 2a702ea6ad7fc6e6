/*
 * Registers a licence through a pair of files. CreateRequest builds an encrypted request and saves
 * a fresh client RSA key pair, with the bindings, in a key file. UseResponse later reads the
 * server's answer file with that saved key. CreateRequest must therefore run first, and
 * UseResponse deletes the key file once an answer is kept. Both steps take the server key, AES
 * key, platform and version from the same options.
 */
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services.Encryption;
using SymmetricKey = PridaDor.Bo.Core.SymmetricKey;

/// <summary>
/// Registration by certificate files: the registration twin of ActivationService's
/// CreateActivationRequest and HandleActivationResponse.
/// </summary>
internal sealed class RegistrationCertificateService
{
	private readonly ProjectOptionsManualProtection _options;
	private readonly ProxySettings _proxySettings;

	public RegistrationCertificateService(ProjectOptionsManualProtection options, ProxySettings proxySettings)
	{
		_options = options;
		_proxySettings = proxySettings;
	}

	/// <summary>
	/// Builds the request file content and keeps the client key pair to read the answer later.
	/// </summary>
	public byte[] CreateRequest(string licenseCode, PlatformBindings bindings)
	{
		var localKey = RsaService.CreateRsaKey();
		var request = new RegistrationRequest
		{
			ClientRsaPublicKey = localKey.ToPublicKey(),
			LicenseCode = licenseCode,
			PlatformBindings = bindings
		};

		RsaPublicKey serviceRsaKey;
		RsaService.ImportKey(_options.RsaPublicKeyBlob, out serviceRsaKey);

		var keyStore = new RsaKeyStore(_options.PlatformType, _options.Version, FileNames.GetRegistrationKeyFileName());
		// The key pair is saved before the request is sent out, so it is still on hand when the
		// response file is read later.
		keyStore.SaveRsaKey(KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey), new LocalRsaKey(localKey, bindings));

		// A new session key encrypts the body and is then wrapped with the server's public RSA key
		// inside the envelope.
		var sessionKey = new RijndaelService().Key;
		var body = EncryptedRequestCodec.EncryptRequest(RequestType.Registration, request, sessionKey);
		return MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.Registration, KeyWrapper.WrapKey(sessionKey, serviceRsaKey), body, _options.Version);
	}

	/// <summary>
	/// Reads a response file with the kept key pair. Null when it cannot be read.
	/// </summary>
	public LocalRegistration UseResponse(byte[] responseBytes, PlatformBindings bindings)
	{
		byte[] keyBytes;
		byte[] bodyBytes;
		// Each failure returns null before the key file is deleted, so the same request can still
		// be answered later.
		if (!MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.Registration, responseBytes, out keyBytes, out bodyBytes))
			return null;

		var keyStore = new RsaKeyStore(_options.PlatformType, _options.Version, FileNames.GetRegistrationKeyFileName());
		LocalRsaKey clientKey;
		if (!keyStore.TryLoadRsaKey(KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey), bindings, out clientKey))
			return null;

		object sessionKey;
		object response;
		if (!KeyWrapper.TryUnwrapKey(keyBytes, clientKey.RsaKey, out sessionKey)
			|| !EncryptedRequestCodec.TryDecryptResponse(RequestType.Registration, bodyBytes, (SymmetricKey)sessionKey, out response))
			return null;

		// Keep maps the answer and saves it only when it counts as registered, but the key file is
		// deleted after any readable answer, whatever its code.
		var registration = RegistrationClient.Keep(_options, (RegistrationResponse)response, bindings);
		keyStore.DeleteFile();
		return registration;
	}
}
