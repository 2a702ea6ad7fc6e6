/*
 * Holds the outcome of a license renewal as a message and a RenewalResponseCode, plus a
 * LicenseInfo that neither constructor sets.
 */
namespace PridaDor.Bo.Core.Response
{
    public class RenewalResponse : ResponseBase
    {
        private RenewalResponseCode responseCode;
        private LicenseInfo licenseInfo;

        public RenewalResponse()
        {
        }

        public RenewalResponse(string message, RenewalResponseCode responseCode)
        {
            this.Message = message;
            this.ResponseCode = responseCode;
        }

        public RenewalResponseCode ResponseCode
        {
            get { return this.responseCode; }
            set { this.responseCode = value; }
        }

        /// <summary>
        /// Only the setter fills this, so it stays null after either constructor unless assigned
        /// afterwards.
        /// </summary>
        public LicenseInfo LicenseInfo
        {
            get { return this.licenseInfo; }
            set { this.licenseInfo = value; }
        }
    }
}
