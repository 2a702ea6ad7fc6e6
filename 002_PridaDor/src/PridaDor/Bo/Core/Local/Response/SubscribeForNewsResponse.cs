namespace PridaDor.Bo.Core.Local.Response
{
    using PridaDor.Constants;

    /// <summary>
    /// Class-wrapper for subscribe for news response.
    /// </summary>
    public class SubscribeForNewsResponse : ResponseBase
    {
        #region Properties

        /// <summary>
        /// Gets result code.
        /// </summary>
        public ClientSubscribeForNewsResponseCode ResponseCode { get; private set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="PridaDor.Bo.Core.Local.Response.SubscribeForNewsResponse"/> class.
        /// </summary>
        /// <param name="responseCode">Code, indicated queried subscription.</param>
        public SubscribeForNewsResponse(ClientSubscribeForNewsResponseCode responseCode) : base(responseCode.ToString())
        {
            // With no explicit message, the message is the enum name of the code, so it stays
            // non-empty and matches the code.
            Initialize(responseCode);
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PridaDor.Bo.Core.Local.Response.SubscribeForNewsResponse"/> class.
        /// </summary>
        /// <param name="responseCode">Code, indicated queried subscription.</param>
        /// <param name="message">Error message.</param>
        public SubscribeForNewsResponse(ClientSubscribeForNewsResponseCode responseCode, string message)
            : base(message)
        {
            // An explicit message replaces the enum name; the response code is still stored the
            // same way as in the other constructor.
            Initialize(responseCode);
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Initializes given properties by given parameters.
        /// </summary>
        /// <param name="responseCode">Code, indicated queried subscription.</param>
        private void Initialize(ClientSubscribeForNewsResponseCode responseCode)
        {
            // Both constructors funnel through here so the code is set in one place, after the
            // base has already stored the message.
            ResponseCode = responseCode;
        }

        #endregion
    }
}
