/*
 * Holds three compiled regular expressions built from stored strings. The license and renewal
 * patterns share one format template and differ only in the two values inserted into it.
 */
using System.Text.RegularExpressions;

internal static class LicenseRegexes
{
	public static readonly Regex LicenseCodePattern = new Regex(
		string.Format(ResourceCache.GetString(656751105), ResourceCache.GetString(656751172), ResourceCache.GetString(656751189)),
		RegexOptions.Compiled);

	public static readonly Regex RenewalCodePattern = new Regex(
		string.Format(ResourceCache.GetString(656751105), ResourceCache.GetString(656751526), ResourceCache.GetString(656751543)),
		RegexOptions.Compiled);

	public static readonly Regex WhitespacePattern = new Regex(ResourceCache.GetString(656751544),
		RegexOptions.Compiled);
}
