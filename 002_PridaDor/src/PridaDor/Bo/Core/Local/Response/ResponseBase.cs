namespace PridaDor.Bo.Core.Local.Response
{
    /// <summary>
    /// There is only Message, since result code should be given for every response.
    /// </summary>
    public class ResponseBase
    {
        #region Properties

        /// <summary>
        /// Error message for client
        /// </summary>
        public string Message { get; private set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Prevents a default instance of the <see cref="PridaDor.Bo.Core.Local.Response.ResponseBase"/> class from being created.
        /// </summary>
        /// <param name="message">Error message</param>
        public ResponseBase(string message)
        {
            // The message is stored as given, with no null or empty check. Responses carry no
            // shared result code, so each subclass adds its own.
            Message = message;
        }

        /// <summary>
        /// The message is what callers show to the user.
        /// </summary>
        public override string ToString()
        {
            return Message;
        }

        #endregion
    }
}
