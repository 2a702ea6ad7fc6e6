using System;
using System.Collections.Generic;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Services.Encryption;

/// <summary>
/// Asks the known servers for the current list of links and stores it. It posts by itself,
/// because RequestClient calls it when a post fails and going through it again would loop.
/// </summary>
internal sealed class ConnectionLinkUpdater
{
	private readonly PlatformType _platformType;
	private readonly ProxySettings _proxySettings;

	public ConnectionLinkUpdater(PlatformType platformType, ProxySettings proxySettings)
	{
		_platformType = platformType;
		_proxySettings = proxySettings;
	}

	/// <summary>
	/// The first server that answers decides the new list. False when none answers.
	/// </summary>
	public bool UpdateLinks(string[] links, RsaPublicKey serverKey, SymmetricKey key, Guid versionId)
	{
		foreach (var link in links)
		{
			var clientKey = RsaService.CreateRsaKey();
			var request = new RequestBase { ClientRsaPublicKey = clientKey.ToPublicKey() };
			var sessionKey = new RijndaelService().Key;
			var body = EncryptedRequestCodec.EncryptRequest(RequestType.GetRemoteServices, request, sessionKey);
			var envelope = MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.GetRemoteServices, KeyWrapper.WrapKey(sessionKey, serverKey), body, versionId);

			var client = new HttpPostClient(_proxySettings);
			client.SetUrl(link);
			var form = new List<KeyValuePair<string, string>>
			{
				new KeyValuePair<string, string>(RequestType.GetRemoteServices.ToString(), Convert.ToBase64String(envelope))
			};
			byte[] answer;
			System.Text.Encoding encoding;
			if (!client.TryPost(form, ResourceCache.GetString(656750649)) || !client.TryReadResponse(65536, out answer, out encoding))
				continue;

			byte[] responseKeyData, responseBody;
			object unwrappedKey, response;
			if (!MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.GetRemoteServices, answer, out responseKeyData, out responseBody)
				|| !KeyWrapper.TryUnwrapKey(responseKeyData, clientKey, out unwrappedKey)
				|| !EncryptedRequestCodec.TryDecryptResponse(RequestType.GetRemoteServices, responseBody, (SymmetricKey)unwrappedKey, out response))
				continue;

			var newLinks = KeyFactory.ReadString(((RemoteServicesResponse)response).RemoteServices);
			if (newLinks.Length == 0)
				continue;
			return new ConnectionLinkStore(_platformType, versionId).SaveWithEncryption(key, newLinks);
		}
		return false;
	}
}
