/*
 * Subscribes an email address to news by sending an encrypted SubscribeForNews request through
 * RequestClient. The request is secured with the server's RSA public key and the project's AES
 * key. The reply is then mapped to a LocalSubscribeForNews. The method returns null for an empty
 * email or a failed request.
 */
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services.Encryption;

internal sealed class NewsSubscriber
{
	private readonly ProjectOptionsManualProtection _options;
	private readonly ProxySettings _proxySettings;

	public NewsSubscriber(ProjectOptionsManualProtection options, ProxySettings proxySettings)
	{
		_options = options;
		_proxySettings = proxySettings;
	}

	public LocalSubscribeForNews SubscribeForNews(string email, PlatformBindings platformBinding)
	{
		if (string.IsNullOrEmpty(email))
		{
			return null;
		}

		var request = new SubscribeForNewsRequest
		{
			ClientRsaPublicKey = null,
			PlatformBindings = platformBinding,
			Email = email.ToLower()
		};

		RsaPublicKey serverKey;
		RsaService.ImportKey(_options.RsaPublicKeyBlob, out serverKey);

		var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);

		var serviceClient = new RequestClient(_options.PlatformType, _proxySettings);
		object result;
		if (!serviceClient.TryExecuteRequest(RequestType.SubscribeForNews, request, aesKey, serverKey, _options.Version,
			out result))
		{
			return null;
		}

		// The cast relies on RequestClient returning a SubscribeForNewsResponse for this request
		// type.
		var response = (SubscribeForNewsResponse) result;
		var localResponse = ToLocalResponse(response);

		return localResponse;
	}

	private LocalSubscribeForNews ToLocalResponse(SubscribeForNewsResponse response)
	{
		return new LocalSubscribeForNews
		{
			ClientResponseCode = ResponseCodeMapper.MapSubscribeResponseCode(response.ResponseCode),
			Message = response.Message
		};
	}
}
