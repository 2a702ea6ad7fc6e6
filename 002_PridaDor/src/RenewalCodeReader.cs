/*
 * Parses an offline renewal code into RenewalData and returns false, rather than throwing, on bad
 * input. The code must pass the activation code check and, once whitespace is removed, match the
 * renewal pattern with the expected marker in its first group. The second group is base64 text; it
 * is decrypted with the given key and split on semicolons into positional fields.
 */
using System;
using System.Text;
using PridaDor.Bo.Core;
using PridaDor.Services;
using PridaDor.Services.Encryption;

/// <summary>
/// Reads an offline renewal code: the renewal twin of OfflineLicenseCodeGenerator.TryParseOfflineCode.
/// </summary>
internal sealed class RenewalCodeReader : OfflineCodeGeneratorBase
{
	public static bool TryParse(string source, SymmetricKey key, out RenewalData renewal)
	{
		renewal = null;

		if (!ActivationKeyValidator.IsValidActivationCode(source))
		{
			return false;
		}

		var match = LicenseRegexes.RenewalCodePattern.Match(LicenseRegexes.WhitespacePattern.Replace(source, string.Empty));
		// A count of 4 means the pattern's three groups plus group 0, the whole match.
		if (!match.Success || match.Groups.Count != 4 || match.Groups[1].Value != ResourceCache.GetString(656752172))
		{
			return false;
		}

		// Bad base64, a failed decryption, too few fields, or an unparsable number or Guid all end
		// in the catch, so renewal stays null.
		try
		{
			byte[] clearedData;
			PayloadUnwrapper.Unwrap(new RijndaelService(key).Decrypt(Convert.FromBase64String(match.Groups[2].Value)), out clearedData);
			// Fields are positional, in the order RenewalData declares them.
			var split = Encoding.Default.GetString(clearedData).Split(';');
			var i = 0;
			var data = new RenewalData();
			data.SetProjectId(new Guid(split[i++]));
			data.SetParentId(new Guid(split[i++]));
			data.SetRenewalPublicId(new Guid(split[i++]));
			data.SetDate(GetDate(split[i++]));
			// Each licence type takes two fields, id then name, so the index moves on by two.
			data.SetLicenseType(new LicenseType { TypeId = Convert.ToInt32(split[i++]), Name = split[i++] });
			data.SetRenewalLicenseType(new LicenseType { TypeId = Convert.ToInt32(split[i++]), Name = split[i++] });
			data.SetExpirationType((LicenseExpirationType)Convert.ToInt32(split[i++]));
			data.SetDaysAfterRegistration(Convert.ToInt32(split[i++]));
			data.SetDaysAfterCreation(Convert.ToInt32(split[i++]));
			data.SetExpiresOnDate(GetDateNullable(split[i++]));
			data.SetSupportExpirationType((LicenseScope)Convert.ToInt32(split[i++]));
			data.SetSupportDaysAfterRegistration(Convert.ToInt32(split[i++]));
			data.SetSupportDaysAfterCreation(Convert.ToInt32(split[i++]));
			data.SetSupportExpiresOnDate(GetDateNullable(split[i++]));
			// The two version fields are read left to right, since C# evaluates arguments in
			// order.
			data.SetProductVersion(new PublicProductVersionShort(split[i++], split[i++]));
			// Enabled is stored as an integer: 0 gives false and any other number gives true.
			data.SetIsEnabled(Convert.ToBoolean(Convert.ToInt32(split[i++])));
			data.SetProductVersionExpiresOn(GetDateNullable(split[i++]));
			// The last field is read without advancing i, so any trailing fields are ignored.
			data.SetLicenseSource((ProductEdition)Convert.ToInt32(split[i]));
			renewal = data;
			return true;
		}
		catch (Exception)
		{
			return false;
		}
	}
}
