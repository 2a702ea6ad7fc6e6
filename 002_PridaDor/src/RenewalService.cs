/*
 * Renews a license in one of three ways. Online renewal sends a RenewalRequest through
 * RequestClient. Offline renewal decrypts the renewal and license codes locally and computes new
 * expiry dates. A file exchange packages an encrypted request with CreateRenewalRequest and later
 * opens the server's reply with ParseRenewalResponse. The protection scheme decides between online
 * and offline in Renew. Offline rejections come back as a LocalRenewal carrying an error code,
 * while empty codes and online or file-exchange failures return null. The file exchange keeps
 * state between its two calls: CreateRenewalRequest stores a new RSA key pair in the client keys
 * file, and ParseRenewalResponse needs that file and deletes it after success.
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

internal sealed class RenewalService
{
	private readonly ProjectOptionsManualProtection _projectData;
	private readonly ProxySettings _proxyData;

	public RenewalService(ProjectOptionsManualProtection projectData, ProxySettings proxy)
	{
		_projectData = projectData;
		_proxyData = proxy;
	}

	/// <summary>
	/// Online and SemiOnline go to RenewOnline. Every other scheme goes to RenewOffline, which
	/// throws unless the scheme is Offline.
	/// </summary>
	public LocalRenewal Renew(String renewalCode, String licenseCode, PlatformBindings platformBindings)
	{
		if (_projectData.ProtectionScheme == ProtectionScheme.Online
			|| _projectData.ProtectionScheme == ProtectionScheme.SemiOnline)
		{
			return RenewOnline(renewalCode, licenseCode);
		}
		return RenewOffline(renewalCode, licenseCode, platformBindings);
	}

	#region Online

	/// <summary>
	/// Returns null for empty codes or a failed request. No client RSA key is sent on this path,
	/// unlike in CreateRenewalRequest.
	/// </summary>
	private LocalRenewal RenewOnline(String renewalCode, String licenseCode)
	{
		if (String.IsNullOrEmpty(licenseCode))
			return null;

		if (String.IsNullOrEmpty(renewalCode))
			return null;

		if (_projectData.ProtectionScheme != ProtectionScheme.Online
			&& _projectData.ProtectionScheme != ProtectionScheme.SemiOnline)
		{
			throw new MelreRixException("Wrong code used");
		}

		RenewalRequest request = new RenewalRequest
		{
			ClientRsaPublicKey = null,
			LicenseCode = licenseCode,
			RenewalCode = renewalCode,
		};

		RsaPublicKey serverRsa;
		RsaService.ImportKey(_projectData.RsaPublicKeyBlob, out serverRsa);
		SymmetricKey key = KeyFactory.ReadSymmetricKey(_projectData.AesEncryptionKey);
		RequestClient processor = new RequestClient(_projectData.PlatformType, _proxyData);
		Object getResponse;
		if (!processor.TryExecuteRequest(RequestType.Renewal, request, key, serverRsa, _projectData.Version, out getResponse))
			return null;

		// Assumes a Renewal request always yields a RenewalResponse; any other object would throw
		// InvalidCastException here.
		RenewalResponse response = (RenewalResponse)getResponse;

		return ConvertRenewalResponse(response);
	}
	#endregion

	#region Offline

	/// <summary>
	/// Empty codes return null before anything else is checked, and a non-Offline scheme throws.
	/// All later rejections return the shared fail object with an error code.
	/// </summary>
	private LocalRenewal RenewOffline(String renewalCode, String licenseCode, PlatformBindings platformBindings)
	{
		// The Ok code is overwritten before every return of fail, so fail never leaves with Ok.
		LocalRenewal fail = new LocalRenewal
		{
			Date = DateTime.UtcNow,
			ClientResponseCode = ClientRenewalResponseCode.Ok
		};

		if (String.IsNullOrEmpty(licenseCode))
			return null;

		if (String.IsNullOrEmpty(renewalCode))
			return null;

		if (_projectData.ProtectionScheme != ProtectionScheme.Offline)
			throw new MelreRixException("Wrong code used");

		RenewalData check;

		// Renewal code
		if (!RenewalCodeReader.TryParse(renewalCode, KeyFactory.ReadSymmetricKey(_projectData.OfflineEncryptionKey), out check))
		{
			fail.ClientResponseCode = ClientRenewalResponseCode.WrongRenewalCode;
			return fail;
		}

		// Both the renewal code and the license code must belong to this project.
		if (!_projectData.ProjectId.Equals(check.GetProjectId()))
		{
			fail.ClientResponseCode = ClientRenewalResponseCode.WrongRenewalCode;
			return fail;
		}

		// License code
		LicenseRecord license;
		if (!OfflineLicenseCodeGenerator.TryParseOfflineCode(licenseCode, KeyFactory.ReadSymmetricKey(_projectData.OfflineEncryptionKey), out license))
		{
			fail.ClientResponseCode = ClientRenewalResponseCode.WrongLicenseCode;
			return fail;
		}

		if (!_projectData.ProjectId.Equals(license.GetProjectId()))
		{
			fail.ClientResponseCode = ClientRenewalResponseCode.WrongLicenseCode;
			return fail;
		}

		// A renewal applies only to a license whose current type id matches the one the code
		// expects. A mismatch is blamed on the renewal code.
		if (license.GetLicenseType().TypeId != check.GetLicenseType().TypeId)
		{
			fail.ClientResponseCode = ClientRenewalResponseCode.WrongRenewalCode;
			return fail;
		}

		LicenseChecker processor = new LicenseChecker(_projectData.PlatformType, _projectData.Version);
		LocalRegistration localRegistration;
		// Starts from LicenseInfo built from the license code. It is replaced by the stored
		// registration's info when that loads and has the same PublicId, so dates from earlier
		// renewals carry over.
		LicenseInfo licenseInfo = GetLicenseInfo(license);
		SymmetricKey key = KeyFactory.ReadSymmetricKey(_projectData.AesEncryptionKey);
		if (processor.LoadRegistration(key, platformBindings, out localRegistration))
		{
			if (license.GetPublicId().Equals(localRegistration.LicenseInfo.PublicId))
				licenseInfo = localRegistration.LicenseInfo;
		}

		// Refuses a renewal whose id is already recorded in the loaded registration.
		if (CheckRenewalById(localRegistration, check.GetRenewalPublicId()))
		{
			fail.Message = "Renewal code had used already";
			fail.ClientResponseCode = ClientRenewalResponseCode.RenewalWasUsed;
			return fail;
		}

		// Всё проверили, обновляем код.
		LocalRenewal response = ConvertRenewalResponse(check, licenseInfo);
		return response;
	}

	/// <summary>
	/// Does a linear scan of the recorded ids. A null list means no renewals have been recorded.
	/// </summary>
	private Boolean CheckRenewalById(LocalRegistration registration, Guid renewalId)
	{
		if (registration.RenewalPublicIds == null)
			return false;

		foreach (Guid guid in registration.RenewalPublicIds)
		{
			if (guid.Equals(renewalId))
				return true;
		}
		return false;
	}

	/// <summary>
	/// FirstRegistrationDate is set to the creation date, LicenseCode is left empty, and
	/// WorkIfValidationBlocked is always true.
	/// </summary>
	internal static LicenseInfo GetLicenseInfo(LicenseRecord container)
	{
		return new LicenseInfo
		{
			PublicId = container.GetPublicId(),
			DateCreated = container.GetDateCreated(),
			FirstRegistrationDate = container.GetDateCreated(),
			IsTest = container.GetIsTest(),
			LicenseCode = String.Empty,
			LicenseExpiresOnDate = container.GetLicenseExpiresOnDate(),
			LicenseType = container.GetLicenseType(),
			LicenseValidationDays = container.GetLicenseValidationDays(),
			SupportExpiresByProductVersionExpiresOn = container.GetSupportExpiresByProductVersionExpiresOn(),
			SupportExpiresByProductVersionValidSince = container.GetSupportExpiresByProductVersionValidSince(),
			SupportExpiresOnDate = container.GetSupportExpiresOnDate(),
			UseLicenseValidation = container.GetUseLicenseValidation(),
			WorkIfValidationBlocked = true
		};
	}

	/// <summary>
	/// LicenseInfo is a class, so the edits below change the passed instance itself, which may be
	/// the loaded registration's LicenseInfo.
	/// </summary>
	private LocalRenewal ConvertRenewalResponse(RenewalData container, LicenseInfo currentLicenseInfo)
	{
		LocalRenewal response = new LocalRenewal
		{
			Date = container.GetDate(),
			PublicId = container.GetRenewalPublicId(),
			LicenseInfo = currentLicenseInfo,
			ClientResponseCode = ClientRenewalResponseCode.Ok,
		};

		// The license type is replaced unconditionally with the renewal's target type.
		response.LicenseInfo.LicenseType = container.GetRenewalLicenseType();
		LicenseExpirationType licenseExpirationType = container.GetExpirationType();
		switch (licenseExpirationType)
		{
			case LicenseExpirationType.NotExpires:
				response.LicenseInfo.LicenseExpiresOnDate = null;
				break;
			// Extends from the current expiry with its time cut to midnight. For example, an
			// expiry at 15:30 on day D plus 30 days gives midnight of D+30. With no expiry set, it
			// counts from DateCreated and keeps its time of day.
			case LicenseExpirationType.ExpiresAfterDaysRegistration:
				response.LicenseInfo.LicenseExpiresOnDate =
					response.LicenseInfo.LicenseExpiresOnDate?.Date.AddDays(container.GetDaysAfterRegistration())
					?? response.LicenseInfo.DateCreated.AddDays(container.GetDaysAfterRegistration());
				break;
			// Always counts from DateCreated, ignoring any current expiry.
			case LicenseExpirationType.ExpiresAfterDaysCreation:
				response.LicenseInfo.LicenseExpiresOnDate = response.LicenseInfo.DateCreated.AddDays(container.GetDaysAfterCreation());
				break;
			// Takes the date from the code as-is, including null. Enum values not listed here
			// leave the expiry unchanged.
			case LicenseExpirationType.ExpiresOnDate:
				response.LicenseInfo.LicenseExpiresOnDate = container.GetExpiresOnDate();
				break;
		}

		switch (container.GetSupportExpirationType())
		{
			case LicenseScope.NotExpires:
				response.LicenseInfo.SupportExpiresOnDate = null;
				break;
			// Same rule as for the license: the current support date is extended from midnight, or
			// DateCreated is used when there is none.
			case LicenseScope.ExpiresAfterDaysRegistration:
				response.LicenseInfo.SupportExpiresOnDate =
					response.LicenseInfo.SupportExpiresOnDate?.Date.AddDays(container.GetSupportDaysAfterRegistration())
					?? response.LicenseInfo.DateCreated.AddDays(container.GetSupportDaysAfterRegistration());
				break;
			case LicenseScope.ExpiresAfterDaysCreation:
				response.LicenseInfo.SupportExpiresOnDate = response.LicenseInfo.DateCreated.AddDays(container.GetSupportDaysAfterCreation());
				break;
			case LicenseScope.ExpiresOnDate:
				response.LicenseInfo.SupportExpiresOnDate = container.GetSupportExpiresOnDate();
				break;
			// Only sets the product version. SupportExpiresOnDate keeps its previous value.
			case LicenseScope.ExpiresByProductVersionNumber:
				response.LicenseInfo.SupportExpiresByProductVersionExpiresOn = container.GetProductVersion();
				break;
		}
		return response;
	}
	#endregion

	#region Save

	/// <summary>
	/// Only renewalCode is required; licenseCode may be empty. The new RSA private key is saved so
	/// ParseRenewalResponse can later unwrap the server's reply key.
	/// </summary>
	public Byte[] CreateRenewalRequest(String licenseCode, String renewalCode, PlatformBindings platformBindings)
	{
		if (String.IsNullOrEmpty(renewalCode))
			return null;

		RsaKey rsaKey = RsaService.CreateRsaKey();
		RsaPublicKey rsaPublicKey = rsaKey.ToPublicKey();

		RenewalRequest request = new RenewalRequest
		{
			ClientRsaPublicKey = rsaPublicKey,
			LicenseCode = licenseCode,
			RenewalCode = renewalCode
		};

		// Serverside key
		RsaPublicKey serverPublicRsaKey;
		RsaService.ImportKey(_projectData.RsaPublicKeyBlob, out serverPublicRsaKey);

		SymmetricKey key = KeyFactory.ReadSymmetricKey(_projectData.AesEncryptionKey);

		RsaKeyStore store = new RsaKeyStore(_projectData.PlatformType, _projectData.Version, FileNames.GetClientKeysFileName());
		// The key is stored under the project AES key together with platformBindings, and
		// ParseRenewalResponse must load it with the same two values.
		store.SaveRsaKey(key, new LocalRsaKey(rsaKey, platformBindings));

		// The key of this new RijndaelService serves as the per-message key and is sent only in
		// wrapped form.
		RijndaelService encryptor = new RijndaelService();           //Клиентский Rijndael ключ

		SymmetricKey clientKey = encryptor.Key;
		Byte[] requestEncrypted = EncryptedRequestCodec.EncryptRequest(RequestType.Renewal, request, clientKey);
		Byte[] keyEncrypted = KeyWrapper.WrapKey(clientKey, serverPublicRsaKey);
		// Uses the request-direction IdentifiedEnvelope, with _projectData.Version as its project
		// id.
		return MessageEnvelopeCodec.EncodeIdentifiedEnvelope(RequestType.Renewal, keyEncrypted, requestEncrypted, _projectData.Version);
	}
	#endregion

	#region Load

	/// <summary>
	/// Expects a plain Envelope carrying the Renewal response code. It loads the stored RSA key,
	/// unwraps the message key, and decrypts the body. Any failed step returns null and leaves the
	/// key file in place.
	/// </summary>
	public LocalRenewal ParseRenewalResponse(Byte[] bytes, PlatformBindings platformBindings)
	{
		// Серверside: сообщение + RSA
		if (bytes == null)
			return null;

		Byte[] key;
		Byte[] encryptedParsed;
		if (!MessageEnvelopeCodec.TryDecodeEnvelope(RequestType.Renewal, bytes, out key, out encryptedParsed))
			return null;
		SymmetricKey aesKey = KeyFactory.ReadSymmetricKey(_projectData.AesEncryptionKey);

		RsaKeyStore storage = new RsaKeyStore(_projectData.PlatformType, _projectData.Version, FileNames.GetClientKeysFileName());
		// A missing file means CreateRenewalRequest has not run, or an earlier reply already used
		// the key.
		if (!storage.FileExists())
			return null;

		LocalRsaKey localRsaKey;
		if (!storage.TryLoadRsaKey(aesKey, platformBindings, out localRsaKey))
			return null;

		Object messageKey;
		if (!KeyWrapper.TryUnwrapKey(key, localRsaKey.RsaKey, out messageKey))
			return null;
		SymmetricKey responseKey = (SymmetricKey)messageKey;

		Object getResponse;
		if (!EncryptedRequestCodec.TryDecryptResponse(RequestType.Renewal, encryptedParsed, responseKey, out getResponse))
			return null;

		RenewalResponse response = (RenewalResponse)getResponse;

		LocalRenewal result = ConvertRenewalResponse(response);

		// Данные получены, можно удалить ключи.
		storage.DeleteFile();

		return result;
	}

	/// <summary>
	/// Date is the local UTC time of conversion, not a server value. LicenseInfo is taken from the
	/// response as-is, and the response code is mapped to its client form.
	/// </summary>
	private LocalRenewal ConvertRenewalResponse(RenewalResponse response)
	{
		LocalRenewal result = new LocalRenewal
		{
			ClientResponseCode = ResponseCodeMapper.ConvertToClient(response.ResponseCode),
			Message = response.Message,
			Date = DateTime.UtcNow,
			LicenseInfo = response.LicenseInfo,
		};
		return result;
	}
	#endregion
}
