/*
 * Produces a LocalActivation for a module in one of three ways. Activate either builds a trial
 * record from the project options (offline) or sends an encrypted request through RequestClient
 * (online and semi-online). CreateActivationRequest and HandleActivationResponse split that
 * exchange into two steps for transfer outside the program. CreateActivationRequest must run
 * first: it saves a new RSA key pair on disk, which HandleActivationResponse later loads to unwrap
 * the session key and then deletes. Saved results are encrypted with the project AES key through
 * ActivationStore.
 */
using System;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Exceptions;
using PridaDor.Services.Encryption;
using SymmetricKey = PridaDor.Bo.Core.SymmetricKey;

/// <summary>
/// Данный класс содержит выполняет оффлайн активацию
/// </summary>
internal sealed class ActivationService
{
    #region Private members

    /// <summary>
    /// Project protection settings (scheme, platform, version, keys, trial period); every method
    /// reads them.
    /// </summary>
    private readonly ProjectOptionsManualProtection _options;

    /// <summary>
    /// Used only by RequestClient in the direct online exchange.
    /// </summary>
    private readonly ProxySettings _proxySettings;

    #endregion

    #region Ctor

    public ActivationService(ProjectOptionsManualProtection options, ProxySettings pSettings)
    {
        _options = options;
        _proxySettings = pSettings;
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Активация в оффлайн режиме
    /// </summary>
    /// <returns> Параметры активации при успехе и null при неудаче </returns>
    private LocalActivation ActivateManuallyProtectedLibraryOffline(PlatformBindings bindings)
    {
        // Reached through Activate for any non-online scheme. Only Offline is accepted here; any
        // other scheme throws.
        if (_options.ProtectionScheme != ProtectionScheme.Offline) { throw new MelreRixException("invalid protection scheme"); }

        // No server is contacted: the activation is built locally from the trial settings.
        var activation = GetStandardLocalActivation(bindings);
        // Only Ok and TrialIsExpired results are persisted. The default record is always Ok, so on
        // this path it is always saved.
        if (activation.ClientResponseCode == ClientActivationResponseCode.Ok || activation.ClientResponseCode == ClientActivationResponseCode.TrialIsExpired)
        {
            var cachingAssistant = new ActivationStore(_options.PlatformType, _options.Version);

            var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);
            // A failed save makes the whole call return null, so callers never get an activation
            // that was not stored.
            if (!cachingAssistant.SaveActivation(aesKey, activation))
                return null;
        }

        return activation;
    }

    /// <summary>
    /// Активация в СЕМИ-ОНЛАЙН и ОНЛАЙН режиме
    /// </summary>
    /// <returns> Параметры активации при успехе и null при неудаче </returns>
    private LocalActivation ActivateManuallyProtectedLibraryOnlineOrSemiOnline(PlatformBindings bindings)
    {
        if (_options.ProtectionScheme != ProtectionScheme.Online && _options.ProtectionScheme != ProtectionScheme.SemiOnline) { throw new MelreRixException("invalid protection scheme"); }

        RsaPublicKey rsaKey;
        // The server's public key comes from the options, and the import result is not checked
        // here.
        RsaService.ImportKey(_options.RsaPublicKeyBlob, out rsaKey);

        LocalActivation localActivation;

        // Unlike CreateActivationRequest, this direct request carries no client RSA key.
        var activationRequest = new ActivationRequest
        {
            ClientRsaPublicKey = null,
            PlatformBindings = bindings
        };

        var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);

        object responseHandler;

        var sender = new RequestClient(_options.PlatformType, _proxySettings);

        // Any failure inside RequestClient ends the activation with null.
        if (!sender.TryExecuteRequest(RequestType.Activation, activationRequest, aesKey, rsaKey, _options.Version, out responseHandler))
            return null;

        // The out value is typed as object; a response of another type would throw
        // InvalidCastException here.
        var response = (ActivationResponse)responseHandler;

        localActivation = CastAccountResponseToLocalActivation(response, activationRequest.PlatformBindings);
        
        // Other response codes are returned to the caller without being cached.
        if (localActivation.ClientResponseCode == ClientActivationResponseCode.Ok || localActivation.ClientResponseCode == ClientActivationResponseCode.TrialIsExpired)
        {
            var cachingAssistant = new ActivationStore(_options.PlatformType, _options.Version);
        
            if (!cachingAssistant.SaveActivation(aesKey, localActivation))
                return null;
        }
        
        return localActivation;
    }

    #endregion

    #region Public methods

    /// <summary>
    /// Активировать модуль(вне зависимости от его платформы)
    /// </summary>
    /// <returns> Параметры активации при успехе и null при неудаче </returns>
    public LocalActivation Activate(PlatformBindings bindings)
    {
        // Every scheme other than Online and SemiOnline takes the offline branch, which then
        // throws unless the scheme is Offline.
        return _options.ProtectionScheme == ProtectionScheme.Online || _options.ProtectionScheme == ProtectionScheme.SemiOnline
            ? ActivateManuallyProtectedLibraryOnlineOrSemiOnline(bindings)
            : ActivateManuallyProtectedLibraryOffline(bindings);
    }

    /// <summary>
    /// Тело активационного запроса в байтовом представлении
    /// </summary>
    /// <returns> тело запроса </returns>
    public byte[] CreateActivationRequest(PlatformBindings bindings)
    {
        // A new client RSA key pair is made for each request. Its public half goes inside the
        // request so the response key can be wrapped for this client.
        var localKey = RsaService.CreateRsaKey();
        var rsaClientPublicKey = localKey.ToPublicKey();

        var activationRequest = new ActivationRequest
        {
            ClientRsaPublicKey = rsaClientPublicKey,
            PlatformBindings = bindings
        };

        RsaPublicKey serviceRsaKey;
        RsaService.ImportKey(_options.RsaPublicKeyBlob, out serviceRsaKey);

        var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);
        
        // keep the local key pair to read the response later
        var packAssistant = new RsaKeyStore(_options.PlatformType, _options.Version, FileNames.GetRsaKeyFileName());
        // The pair is saved with the bindings, encrypted with the project AES key.
        // HandleActivationResponse loads it back using the bindings it is given.
        packAssistant.SaveRsaKey(aesKey,new LocalRsaKey(localKey,bindings));

        // encrypt and serialize all data of request
        var rijndaelService = new RijndaelService();
        // The key of a new RijndaelService encrypts the request body. That key is then wrapped
        // with the service RSA key and carried in the envelope header.
        var symmKey = rijndaelService.Key;
        var body = EncryptedRequestCodec.EncryptRequest(RequestType.Activation, activationRequest, symmKey);
        var headerExchangeBytes = KeyWrapper.WrapKey(symmKey, serviceRsaKey);

        // build activation request for external sending
        return MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.Activation, headerExchangeBytes, body, _options.Version);
    }

    /// <summary>
    /// Разбор ответа на запрос к серверу(без отправки данных)
    /// </summary>
    /// <returns> ответ сервер или Null в случае ошибки </returns>
    public LocalActivation HandleActivationResponse(byte[] responseBytes,PlatformBindings bindings)
    {
        // Null input is treated as "no response" and returns null rather than throwing.
        if (responseBytes == null) { return null; }

        byte[] headerRespondBytes;
        byte[] bodyRespondBytes;

        // process package according our protocol
        if (!MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.Activation, responseBytes,
            out headerRespondBytes, out bodyRespondBytes))
            return null;

        var aesKeyDecr = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);

        // initialize protocol assistant
        var packAssistant = new RsaKeyStore(_options.PlatformType, _options.Version, FileNames.GetRsaKeyFileName());
        // Without the key file saved by an earlier CreateActivationRequest, there is no private
        // key to unwrap the header with.
        if (!packAssistant.FileExists()) { return null; }

        LocalActivation localActivation;
        
        LocalRsaKey keyClientRsa;
        if (!packAssistant.TryLoadRsaKey(aesKeyDecr, bindings, out keyClientRsa))
            return null;

        // read package with transfer keys
        object keyService;
        // The header holds the session key wrapped for the client's public key, so only the saved
        // private key can unwrap it.
        if (!KeyWrapper.TryUnwrapKey(headerRespondBytes, keyClientRsa.RsaKey, out keyService))
            return null;
        var aesKey = (SymmetricKey)keyService;

        // read package as activation response
        object response;
        // The body is decrypted with the unwrapped session key, not with the project AES key.
        if (!EncryptedRequestCodec.TryDecryptResponse(
            RequestType.Activation, bodyRespondBytes, aesKey, out response))
            return null;
        var activationResponse = (ActivationResponse)response;

        // resotre RIJ key from response to cache it
        localActivation = CastAccountResponseToLocalActivation(activationResponse, bindings);

        // On this path the result is saved whatever its response code.
        var cachingAssistant = new ActivationStore(_options.PlatformType, _options.Version);

        if (!cachingAssistant.SaveActivation(aesKeyDecr, localActivation))
            return null;
        
        // The RSA key file is deleted only after the save succeeds, so a failed save leaves it in
        // place for another attempt with the same response.
        packAssistant.DeleteFile();

        return localActivation;
    }
    
    private LocalActivation CastAccountResponseToLocalActivation(ActivationResponse response,
        PlatformBindings bindings)
    {
        // Defaults used for a non-Ok response: the window starts at today's UTC midnight and ends
        // one day before now, so it is already expired. For example, at 10:00 UTC on day D the
        // start is D 00:00 and the end is D-1 10:00.
        var startDate = DateTime.UtcNow.Date;
        var endDate = DateTime.UtcNow.AddDays(-1);
        // The end date is taken from TrialInfoLeft only when the response is Ok.
        if (response.ResponseCode == ActivationResponseCode.Ok)
        {
            //not in UTC, so convert to UTC and again to Local
            endDate =
                DateTime.SpecifyKind(response.TrialInfoLeft.TrialEndDate, DateTimeKind.Utc).ToLocalTime();
        }

        // With no TrialInfoLeft, the record turns the launch limit on and sets both Launches and
        // LaunchesMax to 0.
        var activation = new LocalActivation
        {
            ClientResponseCode = ResponseCodeMapper.ReturnClientActivationResponseCode(response.ResponseCode),
            Message = response.Message,
            AllowedStartDate = startDate,
            AllowedEndDate = endDate,
            UseLaunchesLimit = response.TrialInfoLeft == null || response.TrialInfoLeft.UseLaunchesLimit,
            Launches = response.TrialInfoLeft == null ? 0 : response.TrialInfoLeft.Launches,
            LaunchesMax = response.TrialInfoLeft == null ? 0 : response.TrialInfoLeft.LaunchesMax,
            CurrentBindings = bindings,
            AesEncryptedKey = response.AesEncryptedKey,
            PlatformBindingKeys = response.PlatformBindingKeys
        };
        
        return activation;
    }

    /// <summary>
    /// Пустой активационный контейнер для неисполняемых библиотек
    /// StartDate = UtcNow, EndDate = UtcNow + TrialMinutes, ClientResponceCode = OK, Message = "",
    /// AesEncryptedKey = new EncryptedDescriptor{Vector(0),EncryptedKey(0)}, Launches = 0
    /// </summary>
    /// <param name="bindings"> привязки </param>
    /// <returns> пустой активационный контейнер </returns>
    private LocalActivation GetStandardLocalActivation(PlatformBindings bindings)
    {
        // UtcNow is read once, so start and end differ by exactly TrialMinutes. For example, 30
        // trial minutes put the end 30 minutes after the start.
        var current = DateTime.UtcNow;
        
        // The encrypted key holds zero-length arrays, and binding keys are looked up by platform
        // type instead of coming from a server response.
        return new LocalActivation
        {
            AesEncryptedKey = new EncryptedSymmetricKey { EncryptedKey = new byte[0], Vector = new byte[0] },
            ClientResponseCode = ClientActivationResponseCode.Ok,
            AllowedStartDate = current,
            AllowedEndDate = current.AddMinutes(_options.TrialPeriod.TrialMinutes),
            Message = string.Empty,
            UseLaunchesLimit = _options.TrialPeriod.LimitOfLaunches,
            Launches = 0,
            LaunchesMax = _options.TrialPeriod.LaunchesQuantity,
            CurrentBindings = bindings,
            PlatformBindingKeys = PlatformBindingsProvider.GetKeysByPlatform(bindings.PlatformType)
        };
    }

    #endregion
}
