/*
 * Stores and checks, under the current user's registry hive, when a registration reminder was last
 * shown for a project version. Each value name combines the version GUID with the result of
 * FoldersService.GetWorkingFolderHash. Each value is the UTC time in round-trip "O" format,
 * encoded as Base64.
 */
using System;
using System.Globalization;
using System.Text;
using PridaDor.Services.Local;
using Microsoft.Win32;

namespace ItpWindows.Services.Local {
    public static class LocalRegistrationNotifyByDaysService {
        private static string CreateRegistrationNotifyByDayKey(Guid projectVersion) {
            return string.Format("Notify.{0}.{1}", projectVersion.ToString("D"), FoldersService.GetWorkingFolderHash());
        }

        private static string CreateEncodedValue() {
            var utc = DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture);
            return Convert.ToBase64String(Encoding.Default.GetBytes(utc));
        }

        public static bool SaveNotificationDateInRegistry(Guid projectVersionId) {
            return RegistryHelper.SetRegistryValue(Registry.CurrentUser, Strings.Decode(-1776055356), CreateRegistrationNotifyByDayKey(projectVersionId), CreateEncodedValue());
        }

        public static bool IsNotificationRequired(Guid projectVersionId, int dayInterval) {
            // A missing value, one that cannot be decoded or parsed, and any exception while
            // reading it all count as a reminder being due.
            if (!RegistryHelper.TryGetRegistryValue(Registry.CurrentUser, Strings.Decode(-1776055356), CreateRegistrationNotifyByDayKey(projectVersionId), out var lastNotificationUtc))
                return true;

            try {
                if (!DateTime.TryParseExact(Encoding.Default.GetString(Convert.FromBase64String(lastNotificationUtc)), "O", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var dateTime))
                    return true;

                var difference = DateTime.UtcNow - dateTime;
                // Example: with an interval of 7 and the last notice 7.2 days ago, TotalDays is
                // 7.2 >= 7, so a reminder is due. At 6.9 days it is not.
                if (difference.TotalDays >= dayInterval)
                    return true;
            }
            catch (Exception) {
                return true;
            }

            return false;
        }
    }
}
