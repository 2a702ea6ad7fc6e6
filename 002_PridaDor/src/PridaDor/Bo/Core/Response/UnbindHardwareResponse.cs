/*
 * Single-result reply to a hardware unbind request, holding one message and one
 * UnbindHardwareResponseCode.
 */
using System;

namespace PridaDor.Bo.Core.Response
{
    /// <summary>
    /// The attribute makes the compiler warn at each use; UnbindManyHardwareResponse can carry one
    /// or many results of the same kind.
    /// </summary>
    [Obsolete("Please use UnbindManyHardwareResponse instead")]
    public class UnbindHardwareResponse : ResponseBase
    {
        private UnbindHardwareResponseCode responseCode;

        public UnbindHardwareResponse()
        {
        }

        public UnbindHardwareResponse(string message, UnbindHardwareResponseCode responseCode)
        {
            this.Message = message;
            this.ResponseCode = responseCode;
        }

        public UnbindHardwareResponseCode ResponseCode
        {
            get { return this.responseCode; }
            set { this.responseCode = value; }
        }
    }
}
