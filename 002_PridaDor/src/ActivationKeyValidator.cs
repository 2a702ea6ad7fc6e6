/*
 * Checks activation keys and renewal codes: each public method passes the input and its own regex
 * to IsValidCode, which strips whitespace, matches the pattern, and then requires a fixed prefix
 * and a CRC-8 checksum of the body that equals the checksum group. Nothing is cached, so every
 * call recomputes the checksum.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;

/// <summary>
/// Проверка активационных кодов и кодов продления по контрольной сумме
/// </summary>
internal static class ActivationKeyValidator
{
    #region Public methods

    /// <summary>
    /// Проверить активационный ключ
    /// </summary>
    /// <param name="key"> ключ </param>
    /// <returns> корректность ключа </returns>
    public static bool IsValidActivationKey(string key)
    {
        return IsValidCode(key, LicenseRegexes.LicenseCodePattern);
    }

    /// <summary>
    /// Проверить код продления
    /// </summary>
    /// <param name="code"> код </param>
    /// <returns> корректность кода </returns>
    public static bool IsValidActivationCode(string code)
    {
        return IsValidCode(code, LicenseRegexes.RenewalCodePattern);
    }

    #endregion

    #region Private methods

    private static bool IsValidCode(string code, Regex pattern)
    {
        // Null or empty input is rejected before any regex work.
        if (string.IsNullOrEmpty(code))
            return false;

        // Whitespace is removed first, so a key typed with spaces or line breaks can still match
        // the pattern.
        var compactCode = LicenseRegexes.WhitespacePattern.Replace(code, string.Empty);
        var match = pattern.Match(compactCode);
        if (!match.Success)
            return false;

        // Expects the whole match plus three capture groups (prefix, body, checksum). A pattern
        // with any other group count makes every code fail here.
        if (match.Groups.Count != 4)
            return false;

        // An optional group that did not take part in the match gives an empty string, so the
        // comparisons below never see null.
        var prefix = match.Groups[1].Success ? match.Groups[1].Value : string.Empty;
        var body = match.Groups[2].Success ? match.Groups[2].Value : string.Empty;
        var checksum = match.Groups[3].Success ? match.Groups[3].Value : string.Empty;

        return prefix == ResourceCache.GetString(656752172) && HasValidChecksum(body, checksum);
    }

    private static bool HasValidChecksum(string body, string checksum)
    {
        // An empty body fails even when the checksum group is also empty.
        if (string.IsNullOrEmpty(body))
            return false;

        // The body is upper-cased before hashing, so lower-case input gives the same checksum. The
        // computed value is formatted with a stored format string and upper-cased too.
        var upperBody = body.ToUpper();
        var computed = Crc8.ComputeCrc8(Encoding.UTF8.GetBytes(upperBody))
            .ToString(ResourceCache.GetString(656752180))
            .ToUpper();

        // The InvariantCulture comparison is case-sensitive, so the supplied checksum must match
        // the upper-cased computed text exactly.
        return string.Compare(computed, checksum, StringComparison.InvariantCulture) == 0;
    }

    #endregion
}
