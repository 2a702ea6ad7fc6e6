/*
 * Remembers which license and renewal files in the working folder have already been registered, so
 * that registration runs only when they change. Initialize must run first, because it loads the
 * AES-encrypted stored hashes into _inPlaceCodes. It resets them when loading fails or
 * LicenseChecker finds no license file. TryRegister and TryRegisterRenewals compare MD5 hashes of
 * the current files with the stored ones. They call RegistrationClient only on a difference, then
 * write the new hashes back through SaveCodes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Bo.PluginsXml;
using PridaDor.Constants;
using PridaDor.Services.Encryption;
using PridaDor.Services.Local;

internal sealed class LicenseStateManager
{
	private readonly ProjectOptionsManualProtection _options;
	private readonly ProxySettings _proxySettings;

	/// <summary>
	/// Holds the stored license and renewal hashes; it is null until Initialize runs.
	/// </summary>
	private LocalInPlaceCodes _inPlaceCodes;

	public LicenseStateManager(ProjectOptionsManualProtection options, ProxySettings proxySettings)
	{
		_options = options;
		_proxySettings = proxySettings;
	}

	public void Initialize()
	{
		var codesStore = new InPlaceCodesStore(_options.PlatformType, _options.Version);
		var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);

		if (!codesStore.LoadInPlaceCodes(aesKey, out _inPlaceCodes))
		{
			_inPlaceCodes = new LocalInPlaceCodes();
		}

		var licenseChecker = new LicenseChecker(_options.PlatformType, _options.Version);

		// Without a license file the stored hashes are dropped and their file is deleted, so the
		// next license file found is treated as new.
		if (!licenseChecker.FileExists())
		{
			_inPlaceCodes = new LocalInPlaceCodes();
			codesStore.DeleteFile();
		}
	}

	private void SaveCodes()
	{
		var codesStore = new InPlaceCodesStore(_options.PlatformType, _options.Version);
		var aesKey = KeyFactory.ReadSymmetricKey(_options.AesEncryptionKey);
		codesStore.SaveInPlaceCodes(aesKey, _inPlaceCodes);
	}

	public bool TryRegister(PlatformBindings platformBindings, out LocalRegistration localReg)
	{
		localReg = null;

		string file;
		if (!TryFindLicenseFile(out file))
		{
			// no files, license key null
			if (!string.IsNullOrEmpty(_inPlaceCodes.HashLicense))
			{
				_inPlaceCodes.HashLicense = string.Empty;
				SaveCodes();
			}
			return false;
		}

		byte[] data;
		// The read result is ignored; the hash and key are taken from whatever data holds.
		CertificateFile.TryReadAllBytes(file, out data);

		var newHash = Md5Service.GetHash(data);
		// Equal hashes mean this exact file was already registered, even if that registration
		// failed.
		if (string.Compare(_inPlaceCodes.HashLicense, newHash, StringComparison.InvariantCulture) == 0)
		{
			// last license has been not updated. No need to proceed.
			return false;
		}

		var licenseKey = GetLicenseKey(data);

		var isSilent = _options.PopupsSettingsV2.ShowRegistrationType.HasValue
			&& _options.PopupsSettingsV2.ShowRegistrationType.Value == ShowRegistrationPopupType.DoNotShow;
		var serviceClient = new RegistrationClient(_options.ProductName, _options.PopupsSettingsV2.HowToClose,
			isSilent);

		var response = serviceClient.Register(_options, _proxySettings, licenseKey, platformBindings, out localReg);

		// The new hash is saved whatever the response, so a failed registration is not retried
		// until the file changes.
		_inPlaceCodes.HashLicense = newHash;
		SaveCodes();

		if (response == ClientRegistrationResponseCode.Ok)
		{
			KeyHelper.SaveGuidKey(_options.ProjectId, licenseKey);
		}

		// Success means a registration object came back, not that the response code was Ok.
		return localReg != null;
	}

	public bool TryRegisterRenewals(PlatformBindings platformBindings, out LocalRegistration localReg)
	{
		localReg = null;

		string[] files;
		if (!TryFindRenewalFiles(out files))
		{
			// no files, renewal keys null
			if (_inPlaceCodes.HashRenewals != null && _inPlaceCodes.HashRenewals.Length > 0)
			{
				_inPlaceCodes.HashRenewals = null;
				SaveCodes();
			}
			return false;
		}

		if (!HaveRenewalsChanged(files))
		{
			// No need to update license every time we start product.
			return false;
		}

		string file;
		// Renewals are registered against the current license key, so they are skipped when no
		// license file is present.
		if (!TryFindLicenseFile(out file))
		{
			// license key is needed anyway.
			return false;
		}

		byte[] data;
		CertificateFile.TryReadAllBytes(file, out data);
		var newHash = Md5Service.GetHash(data);
		// This update is saved only when registration returns an object; on the early false return
		// below it is lost.
		_inPlaceCodes.HashLicense = newHash;

		var licenseKey = GetLicenseKey(data);

		var isSilent = _options.PopupsSettingsV2.ShowRegistrationType.HasValue
			&& _options.PopupsSettingsV2.ShowRegistrationType.Value == ShowRegistrationPopupType.DoNotShow;
		var serviceClient = new RegistrationClient(_options.ProductName, _options.PopupsSettingsV2.HowToClose,
			isSilent);

		var response = serviceClient.Register(_options, _proxySettings, licenseKey, platformBindings, out localReg);

		if (localReg == null)
		{
			return false;
		}

		if (response == ClientRegistrationResponseCode.Ok)
		{
			KeyHelper.SaveGuidKey(_options.ProjectId, licenseKey);
		}

		// Renewal keys:
		var hashRenewals = new List<string>();
		foreach (var renewalFile in files)
		{
			byte[] renewalData;
			CertificateFile.TryReadAllBytes(renewalFile, out renewalData);
			var renewalHash = Md5Service.GetHash(renewalData);
			hashRenewals.Add(renewalHash);

			var renewalKey = GetLicenseKey(renewalData);

			// Renewal responses are not checked; every renewal file's hash is stored even if its
			// registration failed.
			serviceClient.RegisterRenewal(_options, _proxySettings, licenseKey, renewalKey, platformBindings, localReg);
		}

		_inPlaceCodes.HashRenewals = hashRenewals.ToArray();

		SaveCodes();

		return true;
	}

	private string GetLicenseKey(byte[] licenceData)
	{
		// The UTF-8 bytes are re-encoded into the system default code page, and the first byte of
		// the result is skipped when building the key string.
		var array = Encoding.Convert(Encoding.UTF8, Encoding.Default, licenceData);

		return Encoding.Default.GetString(array, 1, array.Length - 1);
	}

	/// <summary>
	/// For example, two stored hashes and three files return true at the count check. With equal
	/// counts, a file whose hash is not stored also returns true. Only equal counts with every hash
	/// present returns false.
	/// </summary>
	private bool HaveRenewalsChanged(string[] files)
	{
		// if there are no stored renewal hashes and no renewal files, nothing to update.
		if ((_inPlaceCodes.HashRenewals == null || _inPlaceCodes.HashRenewals.Length == 0) && files.Length == 0)
		{
			return false;
		}

		// A stored but empty hash array with files present is caught here as well, because the
		// lengths differ.
		if (_inPlaceCodes.HashRenewals != null && _inPlaceCodes.HashRenewals.Length != files.Length)
		{
			// if number of file reneweals has been changed, need to update.
			return true;
		}

		if (_inPlaceCodes.HashRenewals == null && files.Length != 0)
		{
			// if second.Length > 0, but hashfrom registry is null, need to update.
			return true;
		}

		foreach (var renewalFile in files)
		{
			byte[] renewalData;
			CertificateFile.TryReadAllBytes(renewalFile, out renewalData);
			var renewalHash = Md5Service.GetHash(renewalData);

			if (!Contains(_inPlaceCodes.HashRenewals, renewalHash))
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Exact match under invariant-culture comparison; a null or empty source never contains
	/// anything.
	/// </summary>
	private static bool Contains(string[] source, string str)
	{
		if (source == null || source.Length == 0)
		{
			return false;
		}

		foreach (var element in source)
		{
			if (string.Compare(element, str, StringComparison.InvariantCulture) == 0)
			{
				return true;
			}
		}

		return false;
	}

	/// <summary>
	/// Looks for an existing license file.
	/// </summary>
	/// <param name="file"></param>
	/// <returns></returns>
	private bool TryFindLicenseFile(out string file)
	{
		file = null;

		var fileNames = GetLicenseFileNames();
		foreach (var fileName in fileNames)
		{
			// Names come back without folders, so each is joined to the working folder again
			// before the existence check. The first existing name in sorted order wins.
			var path = Path.Combine(FoldersService.WorkingFolder, fileName);
			if (!File.Exists(path))
			{
				continue;
			}

			file = path;
			return true;
		}

		return false;
	}

	private IEnumerable<string> GetLicenseFileNames()
	{
		// The licence files beside the program, in name order.
		var files = Directory.GetFiles(FoldersService.WorkingFolder, "*" + FileExtensions.InPlaceLicense);
		Array.Sort(files, StringComparer.OrdinalIgnoreCase);
		return Array.ConvertAll(files, Path.GetFileName);
	}

	private bool TryFindRenewalFiles(out string[] files)
	{
		// The renewal files beside the program, in name order; false when there are none.
		files = Directory.GetFiles(FoldersService.WorkingFolder, "*" + FileExtensions.InPlaceRenewal);
		Array.Sort(files, StringComparer.OrdinalIgnoreCase);
		return files.Length > 0;
	}
}
