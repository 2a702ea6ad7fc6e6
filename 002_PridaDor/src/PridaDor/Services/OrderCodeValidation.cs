/*
 * Decides whether an order code or order string is acceptable by its length, by which fixed prefix
 * list it starts with, and for some codes by a checksum. Codes that match no server prefix pass at
 * once. Server-prefixed codes that are not turned away go on to a check of their second
 * hyphen-separated part; when that part ends in 1, the text after the last hyphen must equal a
 * checksum of the text before it. VerifyCode and VerifyOrder differ only in which server list lets
 * a code continue.
 */
using System;
using System.Text;

namespace PridaDor.Services
{
    public static class OrderCodeValidation
    {
        private static readonly string[] PositiveForMobileNfuePayPptLicensePrefixes =
         {
             "P121-99",
             "P111-99"
         };

        private static readonly string[] PositiveUnlimForOnServerLicensePrefixes =
            {
                "D122-13300",
                "E104-22400",
                "E104-22500",
                "E104-22700",
                "E104-23000",
            };

        /// <summary>
        /// These prefixes are read from ResourceCache by numeric id when the class is first
        /// initialized.
        /// </summary>
        private static readonly string[] PositiveOnSeverValidityLicensePrefixes =
            {
                ResourceCache.GetString(656752560),
                ResourceCache.GetString(656752514),
                ResourceCache.GetString(656752531),
                ResourceCache.GetString(656752613),
                ResourceCache.GetString(656752631),
            };

        public static bool VerifyCode(string codeToVerify)
        {
            if (string.IsNullOrEmpty(codeToVerify))
            {
                return false;
            }
            if (!IsOrderCodeSuitable(codeToVerify))
            {
                return false;
            }

            //положительные для всех
            if (ForMobilePositive(codeToVerify))
                return true;

            //отрицательные для мобильных лицензий
            if (! ForMobileNegative(codeToVerify))
                return false;

            // Reached for codes that start with an unlimited-server prefix, and each of those
            // prefixes contains a hyphen, so parts[1] exists. For "D122-133001-XY", parts[1] is
            // "133001" and ends in 1, so the checksum is checked; for "D122-13300-XY" it ends in 0
            // and the code passes.
            var parts = codeToVerify.Split(new[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
            string typeDefinition = parts[1].Substring(parts[1].Length - 1, 1);
            if (typeDefinition == "1")
                return Validate(codeToVerify);

            return true;
        }

        static bool IsStringPresentInStringArray(string codeToFind, string[] codeList)
        {
            foreach (string item in codeList)
            {
                // IndexOf returning 0 works as a starts-with test; the comparison uses the
                // invariant culture and is case-sensitive.
                if (codeToFind.IndexOf(item, StringComparison.InvariantCulture) == 0)
                    return true;
            }
            return false;
        }

        static bool IsOfflineLicense(string codeToFind)
        {
            return IsStringPresentInStringArray(codeToFind, PositiveForMobileNfuePayPptLicensePrefixes);
        }

        public static bool IsOrderCodeSuitable(string code)
        {
            if (string.IsNullOrEmpty(code))
                return false;
            // Accepts lengths from 10 to 127 characters.
            return (code.Length >= 10 && code.Length < 128);
        }
        public static bool IsOrderSuitable(string order)
        {
            if (string.IsNullOrEmpty(order))
                return false;
            return (order.Length >= 10 && order.Length < 128);
        }

        /// <summary>
        /// True for offline prefixes and for any code that matches no server prefix; false for
        /// unlimited-server or validity-server prefixes. Offline is tested first, so it wins over a
        /// server match.
        /// </summary>
        static bool ForMobilePositive(string codeToExamine)
        {
            if (IsOfflineLicense(codeToExamine))
                return true;
            if (Unlimited4Server(codeToExamine))
                return false;
            if (Validity4Server(codeToExamine))
                return false;

            return true;
        }

        /// <summary>
        /// In VerifyCode the offline case has already returned, so this lets unlimited-server codes
        /// continue and turns away codes that match only the validity-server list.
        /// </summary>
        static bool ForMobileNegative(string codeToExamine)
        {
            if (IsOfflineLicense(codeToExamine))
                return true;
            if (Unlimited4Server(codeToExamine))
                return true;

            return false;
        }

        static bool Unlimited4Server(string codeToFind)
        {
            return IsStringPresentInStringArray(codeToFind, PositiveUnlimForOnServerLicensePrefixes);
        }

        static bool Validity4Server(string codeToFind)
        {
            return IsStringPresentInStringArray(codeToFind, PositiveOnSeverValidityLicensePrefixes);
        }

        public static bool VerifyOrder(string orderToVerify)
        {
            if (string.IsNullOrEmpty(orderToVerify))
            {
                return false;
            }
            if(!IsOrderCodeSuitable(orderToVerify))
            {
                return false;
            }

            //положительные для всех
            if (ForMobilePositive(orderToVerify))
                return true;

            //отрицательные для мобильных лицензий
            if (!ForMobileNegativeOrder(orderToVerify))
                return false;

            var parts = orderToVerify.Split(new[] {'-'}, StringSplitOptions.RemoveEmptyEntries);
            string typeDefinition = parts[1].Substring(parts[1].Length - 1, 1);
            if (typeDefinition == "1")
                return Validate(orderToVerify);

            return true;
        }

        /// <summary>
        /// The mirror of ForMobileNegative: validity-server codes continue, and codes that match
        /// only the unlimited-server list are refused.
        /// </summary>
        static bool ForMobileNegativeOrder(string codeToExamine)
        {
            if (IsOfflineLicense(codeToExamine))
                return true;
            if (Validity4Server(codeToExamine))
                return true;

            return false;
        }

        /// <summary>
        /// Denormalizing first means every 0 or 1 in the code is read as O or I. The text before
        /// the last hyphen is hashed with Crc8 over its UTF-8 bytes, formatted with x2 and
        /// uppercased, and must equal the text after that hyphen exactly.
        /// </summary>
        static bool Validate(string data)
        {
            if (string.IsNullOrEmpty(data))
                return false;
            string shaData = OrderCodeNormalizer.DenormalizeString(data);
            int ndx = shaData.LastIndexOf("-", StringComparison.Ordinal);
            if (ndx < 0) return false;
            string order = shaData.Substring(0, ndx);
            string sha = shaData.Substring(ndx + 1, shaData.Length - (ndx + 1));
            string computedHash = Crc8.ComputeCrc8(Encoding.UTF8.GetBytes(order)).ToString("x2").ToUpper();
            return (string.Compare(computedHash, sha, StringComparison.InvariantCulture) == 0);
        }
    }
}
