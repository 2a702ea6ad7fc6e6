namespace PridaDor.Bo.Core.Local.Response
{
    using PridaDor.Constants;

    /// <summary>
    /// Result of a renewal call.
    /// </summary>
    public class RenewLicenseResponse : ResponseBase
    {
        public ClientRenewalResponseCode ResponseCode { get; private set; }

        /// <summary>
        /// With no explicit message, the message is the enum name of the code.
        /// </summary>
        public RenewLicenseResponse(ClientRenewalResponseCode responseCode) : base(responseCode.ToString())
        {
            ResponseCode = responseCode;
        }

        public RenewLicenseResponse(ClientRenewalResponseCode responseCode, string message) : base(message)
        {
            ResponseCode = responseCode;
        }
    }
}
