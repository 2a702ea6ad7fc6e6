namespace PridaDor.Bo.Core.Local.Response
{
    using PridaDor.Constants;

    /// <summary>
    /// Result of a registration call.
    /// </summary>
    public class RegistrationResponse : ResponseBase
    {
        public ClientRegistrationResponseCode ResponseCode { get; private set; }

        /// <summary>
        /// With no explicit message, the message is the enum name of the code.
        /// </summary>
        public RegistrationResponse(ClientRegistrationResponseCode responseCode) : base(responseCode.ToString())
        {
            ResponseCode = responseCode;
        }

        public RegistrationResponse(ClientRegistrationResponseCode responseCode, string message) : base(message)
        {
            ResponseCode = responseCode;
        }
    }
}
