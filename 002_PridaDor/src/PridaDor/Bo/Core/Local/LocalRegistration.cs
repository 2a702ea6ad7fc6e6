/*
 * Filled by RegistrationClient.Keep from a registration answer. It holds the mapped code, message,
 * UTC time, licence and order data, and the bindings of this and each assigned machine.
 */
using System;
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// Registration state kept in the encrypted licence file.
    /// </summary>
    public class LocalRegistration
    {
        public ClientRegistrationResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }

        public DateTime Date { get; set; }

        public LicenseInfo LicenseInfo { get; set; }

        public OrderInfo OrderInfo { get; set; }

        public PlatformBindings CurrentBindings { get; set; }

        public PlatformBindings[] AssignedPlatformsBindings { get; set; }

        /// <summary>
        /// RegisterRenewal appends one id per accepted renewal, starting from an empty array when
        /// this is null.
        /// </summary>
        public Guid[] RenewalPublicIds { get; set; }
    }
}
