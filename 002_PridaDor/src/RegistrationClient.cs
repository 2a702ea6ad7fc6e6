using System;
using System.Diagnostics;
using PridaDor.Bo;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.Core.Request;
using PridaDor.Bo.Core.Response;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services.Encryption;

/// <summary>
/// Registers a licence code: with the licensing server for the Online and SemiOnline schemes,
/// from the offline code itself for the Offline scheme.
/// </summary>
internal sealed class RegistrationClient
{
	private readonly string _productName;
	private readonly bool _silent;

	public RegistrationClient()
	{
		_silent = true;
	}

	/// <summary>
	/// Used at start-up for licence files beside the program: unless silent, a refusal is traced
	/// under the product name. The close behaviour belongs to the host's popups.
	/// </summary>
	public RegistrationClient(string productName, PopupCloseBehavior howToClose, bool silent)
	{
		_productName = productName;
		_silent = silent;
	}

	/// <summary>
	/// Sets registration for every answer, also a refusal; it stays null when no answer came.
	/// A registration that counts as registered is saved in the licence file.
	/// </summary>
	public ClientRegistrationResponseCode Register(ProjectOptionsManualProtection options, ProxySettings proxy, string licenseCode,
		PlatformBindings bindings, out LocalRegistration registration)
	{
		registration = null;
		if (options.ProtectionScheme == ProtectionScheme.Offline)
		{
			return RegisterOffline(options, licenseCode, bindings, out registration);
		}

		var request = new RegistrationRequest { ClientRsaPublicKey = null, LicenseCode = licenseCode, PlatformBindings = bindings };
		RsaPublicKey serverKey;
		RsaService.ImportKey(options.RsaPublicKeyBlob, out serverKey);
		object result;
		if (!new RequestClient(options.PlatformType, proxy).TryExecuteRequest(RequestType.Registration, request,
			KeyFactory.ReadSymmetricKey(options.AesEncryptionKey), serverKey, options.Version, out result))
		{
			return ClientRegistrationResponseCode.CannotRegister;
		}

		registration = Keep(options, (RegistrationResponse)result, bindings);
		if (registration.ClientResponseCode != ClientRegistrationResponseCode.Ok)
		{
			Report(registration.Message);
		}
		return registration.ClientResponseCode;
	}

	private ClientRegistrationResponseCode RegisterOffline(ProjectOptionsManualProtection options, string licenseCode,
		PlatformBindings bindings, out LocalRegistration registration)
	{
		LicenseRecord record;
		if (!OfflineLicenseCodeGenerator.TryParseOfflineCode(licenseCode, KeyFactory.ReadSymmetricKey(options.OfflineEncryptionKey), out record)
			|| !options.ProjectId.Equals(record.GetProjectId()))
		{
			registration = new LocalRegistration { ClientResponseCode = ClientRegistrationResponseCode.WrongLicenseCode, Message = ClientRegistrationResponseCode.WrongLicenseCode.ToString(), Date = DateTime.UtcNow, CurrentBindings = bindings };
			Report(registration.Message);
			return registration.ClientResponseCode;
		}

		var licenseInfo = RenewalService.GetLicenseInfo(record);
		licenseInfo.LicenseCode = licenseCode;
		var response = new RegistrationResponse(string.Empty, RegistrationResponseCode.Ok)
		{
			LicenseInfo = licenseInfo,
			OrderInfo = new OrderInfo
			{
				OrderDate = record.GetDateCreated(), CustomerName = record.GetFullName(), CustomerEmail = record.GetEmail(),
				Company = record.GetCompany(), Phone = record.GetPhone(), Address = record.GetAddress(), City = record.GetCity(),
				Zip = record.GetZipCode(), Country = record.GetCountry()
			}
		};
		registration = Keep(options, response, bindings);
		return registration.ClientResponseCode;
	}

	/// <summary>
	/// Maps a server answer to the local registration and saves it when it counts as registered
	/// (Ok, expired, support expired or blocked, as ItpClient.IsSoftwareRegistered counts).
	/// </summary>
	internal static LocalRegistration Keep(ProjectOptionsManualProtection options, RegistrationResponse response, PlatformBindings bindings)
	{
		var registration = new LocalRegistration
		{
			ClientResponseCode = ResponseCodeMapper.ConvertToClient(response.ResponseCode),
			Message = response.Message,
			Date = DateTime.UtcNow,
			LicenseInfo = response.LicenseInfo,
			OrderInfo = response.OrderInfo,
			CurrentBindings = bindings,
			AssignedPlatformsBindings = response.AssignedPlatformsBindings
		};
		switch (response.ResponseCode)
		{
			case RegistrationResponseCode.Ok:
			case RegistrationResponseCode.LicenseIsExpired:
			case RegistrationResponseCode.SupportIsExpired:
			case RegistrationResponseCode.LicenseIsBlocked:
				new LicenseChecker(options.PlatformType, options.Version).SaveRegistration(KeyFactory.ReadSymmetricKey(options.AesEncryptionKey), registration);
				break;
		}
		return registration;
	}

	/// <summary>
	/// Applies one renewal code to a registration and saves it when the renewal is accepted.
	/// </summary>
	public ClientRenewalResponseCode RegisterRenewal(ProjectOptionsManualProtection options, ProxySettings proxy, string licenseKey,
		string renewalKey, PlatformBindings bindings, LocalRegistration registration)
	{
		var renewal = new RenewalService(options, proxy).Renew(renewalKey, licenseKey, bindings);
		if (renewal == null)
		{
			return ClientRenewalResponseCode.CannotRenew;
		}
		if (renewal.ClientResponseCode != ClientRenewalResponseCode.Ok)
		{
			Report(renewal.Message);
			return renewal.ClientResponseCode;
		}

		registration.LicenseInfo = renewal.LicenseInfo;
		var renewalIds = registration.RenewalPublicIds ?? new Guid[0];
		Array.Resize(ref renewalIds, renewalIds.Length + 1);
		renewalIds[renewalIds.Length - 1] = renewal.PublicId;
		registration.RenewalPublicIds = renewalIds;
		new LicenseChecker(options.PlatformType, options.Version).SaveRegistration(KeyFactory.ReadSymmetricKey(options.AesEncryptionKey), registration);
		return ClientRenewalResponseCode.Ok;
	}

	private void Report(string message)
	{
		if (!_silent)
		{
			Trace.WriteLine(_productName + ": " + message);
		}
	}
}
