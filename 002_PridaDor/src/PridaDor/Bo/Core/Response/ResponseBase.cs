/*
 * Gives every derived response a Message string, which stays null until a derived constructor or a
 * caller sets it.
 */
namespace PridaDor.Bo.Core.Response
{
    public class ResponseBase
    {
        private string message;

        public ResponseBase()
        {
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }
    }
}
