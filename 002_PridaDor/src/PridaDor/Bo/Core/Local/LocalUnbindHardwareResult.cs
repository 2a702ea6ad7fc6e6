/*
 * The result of unbinding one machine; the setters are private, so the constructor fixes both
 * values.
 */
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// The outcome of unbinding one machine.
    /// </summary>
    public class LocalUnbindHardwareResult
    {
        /// <summary>
        /// Takes the message first, then the code, unlike the response classes.
        /// </summary>
        public LocalUnbindHardwareResult(string message, ClientDeregisterSoftwareResponseCode responseCode)
        {
            Message = message;
            ResponseCode = responseCode;
        }

        public string Message { get; private set; }

        public ClientDeregisterSoftwareResponseCode ResponseCode { get; private set; }
    }
}
