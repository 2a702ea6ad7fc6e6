/*
 * Turns an offline activation code into a LicenseRecord. The code has its whitespace removed and
 * must match LicenseCodePattern. Its second group is Base64 data that is Rijndael-decrypted with
 * the given key, unwrapped by PayloadUnwrapper and decoded as default-code-page text. That text is
 * then parsed by TryParseLicenseText. Any exception along the way gives false.
 */
using System;
using System.Text;
using PridaDor.Bo.Core;
using PridaDor.Services;
using PridaDor.Services.Encryption;

internal sealed class OfflineLicenseCodeGenerator : OfflineCodeGeneratorBase
{
	/// <summary>
	/// Reads 35 semicolon-separated fields in fixed order. Booleans are integers where any nonzero
	/// value means true, and the last field must be 0 for success. A short field list throws, and
	/// TryParseOfflineCode turns that into false.
	/// </summary>
	private static bool TryParseLicenseText(string data, out LicenseRecord licenseKey)
	{
		// The record is created before parsing, so after an exception the out value may hold a
		// partly filled record.
		licenseKey = new LicenseRecord();
		var split = data.Split(new[] {';'});
		var i = 0;

		licenseKey.SetLicenseId(new Guid(split[i++]));
		licenseKey.SetProductId(new Guid(split[i++]));
		licenseKey.SetFullName(split[i++]);
		licenseKey.SetFirstName(split[i++]);
		licenseKey.SetLastName(split[i++]);
		licenseKey.SetEmail(split[i++]);
		licenseKey.SetCompany(split[i++]);
		licenseKey.SetCountry(split[i++]);
		licenseKey.SetCity(split[i++]);
		licenseKey.SetZipCode(split[i++]);
		licenseKey.SetAddress(split[i++]);
		licenseKey.SetPhone(split[i++]);
		licenseKey.SetActivationsCount(Convert.ToInt32(split[i++]));
		licenseKey.SetOrderId(new Guid(split[i++]));
		licenseKey.SetCreatedDate(OfflineCodeGeneratorBase.GetDate(split[i++]));

		licenseKey.SetLicenseType(new LicenseType());
		licenseKey.GetLicenseType().TypeId = Convert.ToInt32(split[i++]);
		licenseKey.GetLicenseType().Name = split[i++];

		licenseKey.SetExpirationType((LicenseExpirationType)Convert.ToInt32(split[i++]));

		licenseKey.SetExpirationDays(Convert.ToInt32(split[i++]));
		licenseKey.SetExpirationRuns(Convert.ToInt32(split[i++]));
		licenseKey.SetExpirationDate(OfflineCodeGeneratorBase.GetDateNullable(split[i++]));

		licenseKey.SetScope((LicenseScope)Convert.ToInt32(split[i++]));
		licenseKey.SetScopeDays(Convert.ToInt32(split[i++]));
		licenseKey.SetScopeRuns(Convert.ToInt32(split[i++]));
		licenseKey.SetScopeDate(OfflineCodeGeneratorBase.GetDateNullable(split[i++]));

		licenseKey.SetMinVersion(new PublicProductVersionShort());
		licenseKey.GetMinVersion().Version = split[i++];
		licenseKey.GetMinVersion().VersionInternal = split[i++];
		licenseKey.SetMaxVersion(new PublicProductVersionShort());
		licenseKey.GetMaxVersion().Version = split[i++];
		licenseKey.GetMaxVersion().VersionInternal = split[i++];

		licenseKey.SetHardwareBound(Convert.ToBoolean(Convert.ToInt32(split[i++])));
		licenseKey.SetMaxHardwareCount(Convert.ToInt32(split[i++]));
		licenseKey.SetSupportIncluded(Convert.ToBoolean(Convert.ToInt32(split[i++])));

		licenseKey.SetSupportExpirationDate(OfflineCodeGeneratorBase.GetDateNullable(split[i++]));

		licenseKey.SetEdition((ProductEdition)Convert.ToInt32(split[i++]));

		return Convert.ToInt32(split[i]) == 0;
	}

	public static bool TryParseOfflineCode(string source, SymmetricKey key, out LicenseRecord licenseKey)
	{
		licenseKey = null;

		if (!ActivationKeyValidator.IsValidActivationKey(source))
		{
			return false;
		}

		var base64Body = LicenseRegexes.WhitespacePattern.Replace(source, string.Empty);

		var match = LicenseRegexes.LicenseCodePattern.Match(base64Body);
		if (!match.Success)
		{
			return false;
		}

		// Four groups means the whole match plus the three captures of the pattern; group 1 is a
		// control value and group 2 the encrypted payload.
		if (match.Groups.Count != 4)
		{
			return false;
		}

		var controlString = !match.Groups[1].Success ? string.Empty : match.Groups[1].Value;
		var licenseString = !match.Groups[2].Success ? string.Empty : match.Groups[2].Value;

		try
		{
			var binaryArray = Convert.FromBase64String(licenseString);
			var encryptor = new RijndaelService(key);
			var data = encryptor.Decrypt(binaryArray);
			byte[] clearedData;
			PayloadUnwrapper.Unwrap(data, out clearedData);
			var licenseClearText = Encoding.Default.GetString(clearedData);

			// This check runs after decryption, so a bad payload fails through the catch even when
			// the control value is wrong.
			if (controlString != ResourceCache.GetString(656752172))
			{
				return false;
			}

			var isLicenseCorrect = TryParseLicenseText(licenseClearText, out licenseKey);

			return isLicenseCorrect;
		}
#pragma warning disable 168
		catch (Exception ex)
#pragma warning restore 168
		{
		}

		return false;
	}
}
