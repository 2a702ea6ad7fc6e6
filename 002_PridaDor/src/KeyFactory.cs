using System.Collections.Generic;
using PridaDor.Bo.Core;

/// <summary>
/// Turns keys and links read from the project options into the forms the services use.
/// </summary>
internal static class KeyFactory
{
	public static SymmetricKey ReadSymmetricKey(PridaDor.Bo.PluginsXml.SymmetricKey key)
	{
		return new SymmetricKey { Key = key.Key, Vector = key.Vector };
	}

	/// <summary>
	/// Any service may be matched with any server of the same protocol version, so each pair
	/// gives one link: the server host followed by the service's relative URL.
	/// </summary>
	public static string[] ReadLinks(PridaDor.Bo.PluginsXml.RemoteServices remoteServices)
	{
		var links = new List<string>();
		foreach (var server in remoteServices.LicenseServers ?? new PridaDor.Bo.PluginsXml.LicenseServer[0])
		{
			foreach (var service in remoteServices.LicenseServices ?? new PridaDor.Bo.PluginsXml.LicenseService[0])
			{
				if (service.Version == server.Version)
				{
					links.Add(server.Host.TrimEnd('/') + "/" + service.RelativeUrl.TrimStart('/'));
				}
			}
		}
		return links.ToArray();
	}
}
