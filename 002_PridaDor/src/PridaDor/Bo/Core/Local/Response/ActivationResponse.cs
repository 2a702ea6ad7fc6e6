namespace PridaDor.Bo.Core.Local.Response
{
    using PridaDor.Constants;

    /// <summary>
    /// Result of a activation call.
    /// </summary>
    public class ActivationResponse : ResponseBase
    {
        public ClientActivationResponseCode ResponseCode { get; private set; }

        /// <summary>
        /// With no explicit message, the message is the enum name of the code.
        /// </summary>
        public ActivationResponse(ClientActivationResponseCode responseCode) : base(responseCode.ToString())
        {
            ResponseCode = responseCode;
        }

        public ActivationResponse(ClientActivationResponseCode responseCode, string message) : base(message)
        {
            ResponseCode = responseCode;
        }
    }
}
