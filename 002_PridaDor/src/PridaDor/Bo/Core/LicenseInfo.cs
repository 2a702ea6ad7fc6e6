/*
 * Licence data shared by registration, validation and renewal answers, and built from offline
 * codes in RegisterOffline. The licence and support expiry dates are nullable, while the creation
 * and first registration dates are not. Support can also be bounded by a pair of product versions.
 */
using System;

namespace PridaDor.Bo.Core
{
    /// <summary>
    /// The licence as the server describes it in registration, validation and renewal answers.
    /// </summary>
    public class LicenseInfo
    {
        public Guid PublicId { get; set; }

        public string LicenseCode { get; set; }

        public LicenseType LicenseType { get; set; }

        public bool IsTest { get; set; }

        public DateTime DateCreated { get; set; }

        public DateTime FirstRegistrationDate { get; set; }

        public DateTime? LicenseExpiresOnDate { get; set; }

        public DateTime? SupportExpiresOnDate { get; set; }

        public PublicProductVersionShort SupportExpiresByProductVersionValidSince { get; set; }

        public PublicProductVersionShort SupportExpiresByProductVersionExpiresOn { get; set; }

        public bool UseLicenseValidation { get; set; }

        public int LicenseValidationDays { get; set; }

        public bool WorkIfValidationBlocked { get; set; }
    }
}
