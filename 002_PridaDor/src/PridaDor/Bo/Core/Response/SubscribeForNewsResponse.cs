/*
 * Pairs a message with a SubscribeForNewsResponseCode for a news subscription reply. The
 * parameterless constructor leaves the code at the enum's default value and the message null.
 */
namespace PridaDor.Bo.Core.Response
{
    public class SubscribeForNewsResponse : ResponseBase
    {
        private SubscribeForNewsResponseCode responseCode;

        public SubscribeForNewsResponse()
        {
        }

        public SubscribeForNewsResponse(string message, SubscribeForNewsResponseCode responseCode)
        {
            this.Message = message;
            this.ResponseCode = responseCode;
        }

        public SubscribeForNewsResponseCode ResponseCode
        {
            get { return this.responseCode; }
            set { this.responseCode = value; }
        }
    }
}
