using System;
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// The last licence validation, kept so the server is asked at most every LicenseValidationDays.
    /// </summary>
    public class LocalLicenseValidation
    {
        public ClientLicenseValidationResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }

        public DateTime Date { get; set; }

        public LicenseInfo LicenseInfo { get; set; }
    }
}
