/*
 * A renewal answer as the client keeps it: mapped code, message, time, renewal id and updated
 * licence.
 */
using System;
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    public class LocalRenewal
    {
        public ClientRenewalResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }

        public DateTime Date { get; set; }

        public Guid PublicId { get; set; }

        public LicenseInfo LicenseInfo { get; set; }
    }
}
