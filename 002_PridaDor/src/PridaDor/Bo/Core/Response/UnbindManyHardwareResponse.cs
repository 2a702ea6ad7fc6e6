/*
 * Reply to an unbind request: an overall message plus an array of UnbindHardwareResult entries,
 * one per outcome.
 */
namespace PridaDor.Bo.Core.Response
{
    public class UnbindManyHardwareResponse : ResponseBase
    {
        private UnbindHardwareResult[] unbindResults;

        public UnbindManyHardwareResponse()
        {
        }

        public UnbindManyHardwareResponse(string message, UnbindHardwareResult[] unbindResults)
        {
            this.Message = message;
            this.UnbindResults = unbindResults;
        }

        /// <summary>
        /// Single-outcome form: it wraps the code in a one-element array whose entry reuses the
        /// same message, so Message and UnbindResults[0].Message are equal.
        /// </summary>
        public UnbindManyHardwareResponse(string message, UnbindHardwareResponseCode responseCode)
        {
            this.Message = message;
            this.UnbindResults = new[]
                                    {
                                        new UnbindHardwareResult(message, responseCode)
                                    };
        }

        public UnbindHardwareResult[] UnbindResults
        {
            get { return this.unbindResults; }
            set { this.unbindResults = value; }
        }
    }
}
