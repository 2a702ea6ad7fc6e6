/*
 * Builds an encrypted request, sends it by HTTP POST and decodes the reply. Each call makes a new
 * client RSA key pair and a Rijndael session key. The request is encrypted with the session key,
 * that key is wrapped with the server's RSA public key, and both go into an envelope with the
 * request type and version id. The reply carries a key wrapped with the client's public key, and
 * that key decrypts the reply body. TryExecuteRequest picks links from the stored connection list,
 * while TryExecuteAt posts to one given link.
 */
using System;
using System.Collections.Generic;
using System.Text;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Services.Encryption;

/// <summary>
/// Sends encrypted requests to the licensing server and decrypts its responses
/// </summary>
internal sealed class RequestClient
{
    private readonly PlatformType platformType;
    private readonly ProxySettings proxySettings;

    public RequestClient(PlatformType platformType, ProxySettings proxy)
    {
        this.platformType = platformType;
        proxySettings = proxy;
    }

    public bool TryExecuteRequest(RequestType type, RequestBase request, SymmetricKey key,
        RsaPublicKey serverKey, Guid versionId, out object response)
    {
        return TryExecute(null, type, request, key, serverKey, versionId, out response);
    }

    /// <summary>
    /// Sends to the one link given, without falling back to other links or refreshing them; the
    /// link updater asks each server this way.
    /// </summary>
    public bool TryExecuteAt(string link, RequestType type, RequestBase request, RsaPublicKey serverKey,
        Guid versionId, out object response)
    {
        return TryExecute(link, type, request, null, serverKey, versionId, out response);
    }

    private bool TryExecute(string link, RequestType type, RequestBase request, SymmetricKey key,
        RsaPublicKey serverKey, Guid versionId, out object response)
    {
        response = null;
        // The key pair is new for each call, so only this call can unwrap the response key; its
        // public half travels inside the encrypted request.
        RsaKey clientKey = RsaService.CreateRsaKey();
        RsaPublicKey clientPublicKey = clientKey.ToPublicKey();
        request.ClientRsaPublicKey = clientPublicKey;
        RijndaelService rijndael = new RijndaelService();
        // The request is encrypted with this generated session key, not the caller's key, which
        // here only decrypts the stored link list; TryExecuteAt passes null for it.
        SymmetricKey sessionKey = rijndael.Key;
        byte[] encryptedRequest = EncryptedRequestCodec.EncryptRequest(type, request, sessionKey);
        byte[] wrappedKey = KeyWrapper.WrapKey(sessionKey, serverKey);
        byte[] envelope = MessageEnvelopeCodec.EncodeIdentifiedEnvelope(type, wrappedKey, encryptedRequest, versionId);
        byte[] responseData;
        // A null link means the stored links are used; otherwise the given link is posted to once.
        if (!(link == null ? TrySend(type, envelope, key, serverKey, versionId, out responseData) : TryPost(link, type, envelope, out responseData)))
        {
            return false;
        }

        byte[] responseKeyData, responseBody;
        // Decoding the envelope, unwrapping the key and decrypting the body must all succeed in
        // this order, or the call returns false.
        if (!MessageEnvelopeCodec.TryDecodeEnvelope(type, responseData, out responseKeyData, out responseBody))
        {
            return false;
        }

        object unwrappedKey;
        if (!KeyWrapper.TryUnwrapKey(responseKeyData, clientKey, out unwrappedKey))
        {
            return false;
        }

        SymmetricKey responseKey = (SymmetricKey) unwrappedKey;
        if (!EncryptedRequestCodec.TryDecryptResponse(type, responseBody, responseKey, out response))
        {
            return false;
        }

        return true;
    }

    private bool TrySend(RequestType type, byte[] payload, SymmetricKey key, RsaPublicKey serverKey,
        Guid versionId, out byte[] response)
    {
        response = null;
        string[] links;
        // The link list is stored encrypted per platform and version and read with the caller's
        // key; if it can't be read, nothing is sent.
        ConnectionLinkStore linkStore = new ConnectionLinkStore(platformType, versionId);
        LocalRemoteConnections connections;
        if (!linkStore.TryLoad(key, out connections))
        {
            return false;
        }

        links = connections.ConnectionLinks;
        // The first stored link is tried on its own, and the links are refreshed only if it fails.
        if (!TryPost(links[0], type, payload, out response))
        {
            ConnectionLinkUpdater updater = new ConnectionLinkUpdater(platformType, proxySettings);
            // After UpdateLinks the list is loaded again from the store, and each link is tried in
            // order until one succeeds.
            updater.UpdateLinks(links, serverKey, key, versionId);
            if (!linkStore.TryLoad(key, out connections))
            {
                return false;
            }

            links = connections.ConnectionLinks;
            foreach (string link in links)
            {
                if (TryPost(link, type, payload, out response))
                {
                    break;
                }
            }
        }

        // Success is judged by whether a response was set, not by the last TryPost result.
        return response != null;
    }

    private bool TryPost(string link, RequestType type, byte[] payload, out byte[] response)
    {
        response = null;
        HttpPostClient client = new HttpPostClient(proxySettings);
        client.SetUrl(link);
        List<KeyValuePair<string, string>> parameters = new List<KeyValuePair<string, string>>();
        // The payload goes as one form field named after the request type, e.g. "CheckUpdates",
        // holding the envelope in base64.
        parameters.Add(new KeyValuePair<string, string>(type.ToString(), Convert.ToBase64String(payload)));
        if (!client.TryPost(parameters, ResourceCache.GetString(656750649)))
        {
            return false;
        }

        Encoding encoding;
        // The reply is read as raw bytes, up to 65536 bytes.
        if (!client.TryReadResponse(65536, out response, out encoding))
        {
            return false;
        }

        return true;
    }
}
