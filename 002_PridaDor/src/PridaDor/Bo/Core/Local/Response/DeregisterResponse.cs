namespace PridaDor.Bo.Core.Local.Response
{
    using PridaDor.Constants;

    /// <summary>
    /// Result of a deregistration call.
    /// </summary>
    public class DeregisterResponse : ResponseBase
    {
        public ClientDeregisterSoftwareResponseCode ResponseCode { get; private set; }

        /// <summary>
        /// With no explicit message, the message is the enum name of the code.
        /// </summary>
        public DeregisterResponse(ClientDeregisterSoftwareResponseCode responseCode) : base(responseCode.ToString())
        {
            ResponseCode = responseCode;
        }

        public DeregisterResponse(ClientDeregisterSoftwareResponseCode responseCode, string message) : base(message)
        {
            ResponseCode = responseCode;
        }
    }
}
