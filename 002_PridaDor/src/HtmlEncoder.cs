/*
 * Replaces HTML entity references with the characters they denote (that is, it decodes, despite
 * the name Encode), writing the result to a TextWriter or a new string. Numeric references (&#N;
 * and &#xH;) and named entities are handled. A reference counts only when a ';' closes it before
 * the next '&'; anything unrecognized is copied unchanged. Mode is fixed as Strict, and it governs
 * both the quick check for whether any work is needed and the range of code points a numeric
 * reference may produce. Named entities come from a table built once from stored strings.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

/// <summary>
/// Замена HTML-сущностей (именованных и числовых) на символы
/// </summary>
internal sealed class HtmlEncoder
{
    public HtmlEncoder()
    {
    }

    /// <summary>
    /// Only the value of Mode is read. Under Default, IsAllowedCodePoint rejects every numeric
    /// reference.
    /// </summary>
    private enum EncodingMode
    {
        Default,
        Strict,
        Compatible,
        Relaxed
    }

    /// <summary>
    /// An entity ends at ';'. Finding a '&amp;' first means the earlier '&amp;' does not start an
    /// entity.
    /// </summary>
    private static char[] EntityEndChars = new char[] { ';', '&' };

    /// <summary>
    /// In Strict mode numeric entities are decoded unless they name a surrogate or a code point
    /// above 0x10FFFF.
    /// </summary>
    private static readonly EncodingMode Mode = EncodingMode.Strict;

    /// <summary>
    /// Null and empty input are returned as is, and a string needing no work is returned without
    /// creating a writer.
    /// </summary>
    public static string Encode(string value)
    {
        if (string.IsNullOrEmpty(value))
            return value;

        if (!RequiresProcessing(value))
            return value;

        var writer = new StringWriter(CultureInfo.InvariantCulture);
        Encode(value, writer);
        return writer.ToString();
    }

    private static bool RequiresProcessing(string value)
    {
        // In Compatible mode only '&' triggers processing. The other modes also trigger on
        // surrogate chars, which the loop then copies unchanged.
        if (Mode == EncodingMode.Compatible)
            return value.IndexOf('&') >= 0;

        for (int i = 0; i < value.Length; i++)
        {
            char ch = value[i];
            if (ch == '&' || char.IsSurrogate(ch))
                return true;
        }

        return false;
    }

    private static void ConvertToSurrogatePair(uint codePoint, out char high, out char low)
    {
        // Splits a code point above 0xFFFF into UTF-16. Example: 0x1F600 gives offset 62976;
        // 62976/1024 = 61, so high = 0xD83D; 62976%1024 = 512, so low = 0xDE00.
        int offset = (int)codePoint - 0x10000;
        high = (char)(offset / 1024 + 0xD800);
        low = (char)(offset % 1024 + 0xDC00);
    }

    private static bool IsAllowedCodePoint(uint codePoint)
    {
        switch (Mode)
        {
            case EncodingMode.Strict:
                // Strict allows 0 up to 0x10FFFF except the surrogate block D800–DFFF. Compatible
                // excludes 0 and anything above the BMP. Relaxed also admits surrogates.
                return codePoint < 0xD800 || (0xDFFF < codePoint && codePoint <= 0x10FFFF);
            case EncodingMode.Compatible:
                return 0 < codePoint && codePoint <= 0xFFFF;
            case EncodingMode.Relaxed:
                return codePoint <= 0x10FFFF;
            default:
                return false;
        }
    }

    public static void Encode(string value, TextWriter output)
    {
        if (value == null)
            return;

        // A null value returns before this check, so a null writer throws only when there is text
        // to write.
        if (output == null)
            throw new ArgumentNullException(ResourceCache.GetString(656739728));

        if (!RequiresProcessing(value))
        {
            output.Write(value);
            return;
        }

        int length = value.Length;
        for (int i = 0; i < length; i++)
        {
            char ch = value[i];

            if (ch == '&')
            {
                // The search starts after the '&'. end is -1 when neither char follows, and 'end >
                // 0' rejects that case.
                int end = value.IndexOfAny(EntityEndChars, i + 1);
                // If a '&' comes before any ';', this '&' is copied literally and scanning goes
                // on. For example, in '&x&#65;' the '&' and 'x' are copied and '&#65;' becomes
                // 'A'.
                if (end > 0 && value[end] == ';')
                {
                    // The text between '&' and ';', for example '#x41' for '&#x41;'.
                    string entity = value.Substring(i + 1, end - i - 1);

                    // A lone '#' (as in '&#;') is not numeric and goes to the named-entity branch.
                    if (entity.Length > 1 && entity[0] == '#')
                    {
                        uint codePoint;
                        bool parsed;
                        // '&#x41;' parses hex 41 = 65, and '&#65;' parses decimal 65; both give
                        // 'A'. A value beyond the uint range fails to parse.
                        if (entity[1] == 'x' || entity[1] == 'X')
                            parsed = uint.TryParse(entity.Substring(2), NumberStyles.AllowHexSpecifier, NumberFormatInfo.InvariantInfo, out codePoint);
                        else
                            parsed = uint.TryParse(entity.Substring(1), NumberStyles.Integer, NumberFormatInfo.InvariantInfo, out codePoint);

                        // A parsed but disallowed value, such as &#xD800; in Strict mode, fails
                        // here.
                        if (parsed)
                            parsed = IsAllowedCodePoint(codePoint);

                        if (parsed)
                        {
                            // Values up to 0xFFFF (including 0 in Strict mode) are written as one
                            // char; larger ones as a surrogate pair.
                            if (codePoint <= 0xFFFF)
                            {
                                output.Write((char)codePoint);
                            }
                            else
                            {
                                char high, low;
                                ConvertToSurrogatePair(codePoint, out high, out low);
                                output.Write(high);
                                output.Write(low);
                            }

                            // Moves to the ';'; the loop's i++ then steps past it.
                            i = end;
                            continue;
                        }
                    }
                    else
                    {
                        // i is moved to the ';' before the lookup, so an unknown name is rewritten
                        // once as '&name;' and never rescanned.
                        i = end;
                        char entityChar = NamedEntities.FindEntityChar(entity);
                        if (entityChar != '\0')
                        {
                            // The entity's character is written by the shared write at the end of
                            // the loop body.
                            ch = entityChar;
                        }
                        else
                        {
                            output.Write('&');
                            output.Write(entity);
                            output.Write(';');
                            continue;
                        }
                    }
                }
            }

            // Reached with an ordinary char, with a named entity's char, or with the '&' of a
            // numeric reference that failed. In the last case the rest of that reference is copied
            // char by char on later iterations, so it appears unchanged.
            output.Write(ch);
        }
    }

    /// <summary>
    /// Name-to-character table built once, when the class is first used.
    /// </summary>
    private static class NamedEntities
    {
        /// <summary>
        /// BuildLookup reads each entry as the character at index 0, one skipped character at index
        /// 1, and the entity name from index 2 onward.
        /// </summary>
        private static string[] Entries = new string[]
        {
            ResourceCache.GetString(656752467), ResourceCache.GetString(656751782), ResourceCache.GetString(656751786), ResourceCache.GetString(656751805),
            ResourceCache.GetString(656751746), ResourceCache.GetString(656751767), ResourceCache.GetString(656751770), ResourceCache.GetString(656751852),
            ResourceCache.GetString(656751871), ResourceCache.GetString(656751809), ResourceCache.GetString(656751826), ResourceCache.GetString(656751654),
            ResourceCache.GetString(656751671), ResourceCache.GetString(656751674), ResourceCache.GetString(656751630), ResourceCache.GetString(656751633),
            ResourceCache.GetString(656751716), ResourceCache.GetString(656751734), ResourceCache.GetString(656751738), ResourceCache.GetString(656751694),
            ResourceCache.GetString(656751698), ResourceCache.GetString(656752037), ResourceCache.GetString(656752041), ResourceCache.GetString(656752058),
            ResourceCache.GetString(656752013), ResourceCache.GetString(656752016), ResourceCache.GetString(656752098), ResourceCache.GetString(656752116),
            ResourceCache.GetString(656752071), ResourceCache.GetString(656752072), ResourceCache.GetString(656752090), ResourceCache.GetString(656751917),
            ResourceCache.GetString(656751920), ResourceCache.GetString(656751874), ResourceCache.GetString(656751891), ResourceCache.GetString(656751972),
            ResourceCache.GetString(656751989), ResourceCache.GetString(656751942), ResourceCache.GetString(656751959), ResourceCache.GetString(656751960),
            ResourceCache.GetString(656736938), ResourceCache.GetString(656736955), ResourceCache.GetString(656736910), ResourceCache.GetString(656736912),
            ResourceCache.GetString(656736994), ResourceCache.GetString(656737011), ResourceCache.GetString(656736964), ResourceCache.GetString(656736981),
            ResourceCache.GetString(656736807), ResourceCache.GetString(656736810), ResourceCache.GetString(656736827), ResourceCache.GetString(656736780),
            ResourceCache.GetString(656736798), ResourceCache.GetString(656736865), ResourceCache.GetString(656736885), ResourceCache.GetString(656736838),
            ResourceCache.GetString(656736855), ResourceCache.GetString(656736856), ResourceCache.GetString(656737194), ResourceCache.GetString(656737211),
            ResourceCache.GetString(656737166), ResourceCache.GetString(656737168), ResourceCache.GetString(656737249), ResourceCache.GetString(656737266),
            ResourceCache.GetString(656737219), ResourceCache.GetString(656737237), ResourceCache.GetString(656737240), ResourceCache.GetString(656737065),
            ResourceCache.GetString(656737083), ResourceCache.GetString(656737037), ResourceCache.GetString(656737054), ResourceCache.GetString(656737135),
            ResourceCache.GetString(656737137), ResourceCache.GetString(656737090), ResourceCache.GetString(656737109), ResourceCache.GetString(656736423),
            ResourceCache.GetString(656736425), ResourceCache.GetString(656736442), ResourceCache.GetString(656736395), ResourceCache.GetString(656736412),
            ResourceCache.GetString(656736494), ResourceCache.GetString(656736497), ResourceCache.GetString(656736450), ResourceCache.GetString(656736467),
            ResourceCache.GetString(656736293), ResourceCache.GetString(656736296), ResourceCache.GetString(656736316), ResourceCache.GetString(656736269),
            ResourceCache.GetString(656736286), ResourceCache.GetString(656736367), ResourceCache.GetString(656736369), ResourceCache.GetString(656736322),
            ResourceCache.GetString(656736341), ResourceCache.GetString(656736678), ResourceCache.GetString(656736695), ResourceCache.GetString(656736696),
            ResourceCache.GetString(656736649), ResourceCache.GetString(656736667), ResourceCache.GetString(656736750), ResourceCache.GetString(656736767),
            ResourceCache.GetString(656736705), ResourceCache.GetString(656736724), ResourceCache.GetString(656736559), ResourceCache.GetString(656736570),
            ResourceCache.GetString(656736531), ResourceCache.GetString(656736620), ResourceCache.GetString(656736633), ResourceCache.GetString(656736598),
            ResourceCache.GetString(656737955), ResourceCache.GetString(656737982), ResourceCache.GetString(656737929), ResourceCache.GetString(656738022),
            ResourceCache.GetString(656738033), ResourceCache.GetString(656737996), ResourceCache.GetString(656737827), ResourceCache.GetString(656737840),
            ResourceCache.GetString(656737807), ResourceCache.GetString(656737818), ResourceCache.GetString(656737911), ResourceCache.GetString(656737858),
            ResourceCache.GetString(656737883), ResourceCache.GetString(656738220), ResourceCache.GetString(656738237), ResourceCache.GetString(656738190),
            ResourceCache.GetString(656738277), ResourceCache.GetString(656738294), ResourceCache.GetString(656738245), ResourceCache.GetString(656738256),
            ResourceCache.GetString(656738095), ResourceCache.GetString(656738054), ResourceCache.GetString(656738069), ResourceCache.GetString(656738148),
            ResourceCache.GetString(656738163), ResourceCache.GetString(656738126), ResourceCache.GetString(656738137), ResourceCache.GetString(656737462),
            ResourceCache.GetString(656737409), ResourceCache.GetString(656737436), ResourceCache.GetString(656737523), ResourceCache.GetString(656737472),
            ResourceCache.GetString(656737503), ResourceCache.GetString(656737322), ResourceCache.GetString(656737287), ResourceCache.GetString(656737298),
            ResourceCache.GetString(656737387), ResourceCache.GetString(656737404), ResourceCache.GetString(656737357), ResourceCache.GetString(656737374),
            ResourceCache.GetString(656737717), ResourceCache.GetString(656737670), ResourceCache.GetString(656737685), ResourceCache.GetString(656737774),
            ResourceCache.GetString(656737785), ResourceCache.GetString(656737736), ResourceCache.GetString(656737583), ResourceCache.GetString(656737598),
            ResourceCache.GetString(656737549), ResourceCache.GetString(656737564), ResourceCache.GetString(656737655), ResourceCache.GetString(656737612),
            ResourceCache.GetString(656738983), ResourceCache.GetString(656738998), ResourceCache.GetString(656738947), ResourceCache.GetString(656738960),
            ResourceCache.GetString(656739049), ResourceCache.GetString(656739014), ResourceCache.GetString(656739029), ResourceCache.GetString(656738852),
            ResourceCache.GetString(656738867), ResourceCache.GetString(656738830), ResourceCache.GetString(656738841), ResourceCache.GetString(656738932),
            ResourceCache.GetString(656738895), ResourceCache.GetString(656738906), ResourceCache.GetString(656739253), ResourceCache.GetString(656739200),
            ResourceCache.GetString(656739227), ResourceCache.GetString(656739316), ResourceCache.GetString(656739277), ResourceCache.GetString(656739290),
            ResourceCache.GetString(656739123), ResourceCache.GetString(656739084), ResourceCache.GetString(656739175), ResourceCache.GetString(656739186),
            ResourceCache.GetString(656739147), ResourceCache.GetString(656738468), ResourceCache.GetString(656738495), ResourceCache.GetString(656738442),
            ResourceCache.GetString(656738535), ResourceCache.GetString(656738546), ResourceCache.GetString(656738507), ResourceCache.GetString(656738520),
            ResourceCache.GetString(656738355), ResourceCache.GetString(656738314), ResourceCache.GetString(656738407), ResourceCache.GetString(656738420),
            ResourceCache.GetString(656738369), ResourceCache.GetString(656738398), ResourceCache.GetString(656738731), ResourceCache.GetString(656738694),
            ResourceCache.GetString(656738707), ResourceCache.GetString(656738784), ResourceCache.GetString(656738813), ResourceCache.GetString(656738762),
            ResourceCache.GetString(656738599), ResourceCache.GetString(656738608), ResourceCache.GetString(656738573), ResourceCache.GetString(656738584),
            ResourceCache.GetString(656738675), ResourceCache.GetString(656738638), ResourceCache.GetString(656738651), ResourceCache.GetString(656740022),
            ResourceCache.GetString(656739975), ResourceCache.GetString(656739988), ResourceCache.GetString(656740067), ResourceCache.GetString(656740094),
            ResourceCache.GetString(656740055), ResourceCache.GetString(656739874), ResourceCache.GetString(656739903), ResourceCache.GetString(656739850),
            ResourceCache.GetString(656739865), ResourceCache.GetString(656739944), ResourceCache.GetString(656739961), ResourceCache.GetString(656739912),
            ResourceCache.GetString(656740263), ResourceCache.GetString(656740278), ResourceCache.GetString(656740239), ResourceCache.GetString(656740254),
            ResourceCache.GetString(656740331), ResourceCache.GetString(656740294), ResourceCache.GetString(656740311), ResourceCache.GetString(656740130),
            ResourceCache.GetString(656740147), ResourceCache.GetString(656740100), ResourceCache.GetString(656740115), ResourceCache.GetString(656740194),
            ResourceCache.GetString(656740223), ResourceCache.GetString(656740172), ResourceCache.GetString(656740185), ResourceCache.GetString(656739508),
            ResourceCache.GetString(656739469), ResourceCache.GetString(656739482), ResourceCache.GetString(656739575), ResourceCache.GetString(656739522),
            ResourceCache.GetString(656739549), ResourceCache.GetString(656739382), ResourceCache.GetString(656739343), ResourceCache.GetString(656739356),
            ResourceCache.GetString(656739433), ResourceCache.GetString(656739448), ResourceCache.GetString(656739409), ResourceCache.GetString(656739756),
            ResourceCache.GetString(656739717)
        };

        /// <summary>
        /// Static fields initialize in declaration order, so Entries must stay above this field or
        /// BuildLookup would see null.
        /// </summary>
        private static Dictionary<string, char> Lookup = BuildLookup();

        private static Dictionary<string, char> BuildLookup()
        {
            // Ordinal comparison makes entity names case-sensitive.
            var lookup = new Dictionary<string, char>(StringComparer.Ordinal);
            foreach (string entry in Entries)
            {
                // Add throws on a duplicate name. That would fail the type initializer and make
                // every later use of NamedEntities throw TypeInitializationException.
                lookup.Add(entry.Substring(2), entry[0]);
            }
            return lookup;
        }

        public static char FindEntityChar(string name)
        {
            char result;
            // On a miss, TryGetValue leaves result as '\0', which the caller treats as "not
            // found".
            Lookup.TryGetValue(name, out result);
            return result;
        }
    }
}
