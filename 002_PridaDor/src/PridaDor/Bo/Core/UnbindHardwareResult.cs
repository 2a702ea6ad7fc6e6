/*
 * One outcome of a hardware unbind, as a message and a response code. UnbindManyHardwareResponse
 * holds an array of these and builds a single entry from its own message in its code-only
 * constructor.
 */
namespace PridaDor.Bo.Core
{
    public class UnbindHardwareResult
    {
        private string message;
        private UnbindHardwareResponseCode responseCode;

        public UnbindHardwareResult()
        {
        }

        public UnbindHardwareResult(string message, UnbindHardwareResponseCode responseCode)
        {
            this.Message = message;
            this.ResponseCode = responseCode;
        }

        public string Message
        {
            get { return this.message; }
            set { this.message = value; }
        }

        public UnbindHardwareResponseCode ResponseCode
        {
            get { return this.responseCode; }
            set { this.responseCode = value; }
        }
    }
}
