using System;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;

/// <summary>
/// Asks the known servers for the current list of links and stores it. Each server is asked
/// through RequestClient.TryExecuteAt, since TryExecuteRequest calls this updater when a post
/// fails and going through it again would loop.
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
			object response;
			if (!new RequestClient(_platformType, _proxySettings).TryExecuteAt(link, RequestType.GetRemoteServices, new RequestBase(), serverKey, versionId, out response))
				continue;

			var newLinks = KeyFactory.ReadLinks(((RemoteServicesResponse)response).RemoteServices);
			if (newLinks.Length == 0)
				continue;
			return new ConnectionLinkStore(_platformType, versionId).SaveWithEncryption(key, newLinks);
		}
		return false;
	}
}
