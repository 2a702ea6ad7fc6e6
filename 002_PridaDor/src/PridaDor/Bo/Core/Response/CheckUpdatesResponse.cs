/*
 * Answer to an update check: a result code, the list of available updates and the earliest UTC
 * time at which another check is allowed. Built with the parameterless constructor, ProductUpdates
 * is null and NextAllowedCheckUtc is DateTime.MinValue, so a reader must handle a null list and a
 * minimum date.
 */
using System;

namespace PridaDor.Bo.Core.Response
{
    /// <summary>
    /// The object containing response to CheckUpdatesRequest
    /// </summary>
    public class CheckUpdatesResponse : ResponseBase
    {
        #region Fields

        private CheckUpdatesResponseCode fieldResponseCode;
        private ProductUpdateInfo[] fieldProductUpdates;
        private DateTime fieldNextAllowedCheckUtc;

        #endregion

        #region Construction

        public CheckUpdatesResponse()
        {
            return;
        }

        /// <summary>
        /// Sets only the message and code, which leaves the update list null and the next check
        /// time at DateTime.MinValue.
        /// </summary>
        public CheckUpdatesResponse(string message, CheckUpdatesResponseCode responseCode)
        {
            Message = message;
            ResponseCode = responseCode;

            return;
        }

        #endregion

        public CheckUpdatesResponseCode ResponseCode
        {
            get
            {
                return fieldResponseCode;
            }

            set
            {
                fieldResponseCode = value;
            }
        }

        public ProductUpdateInfo[] ProductUpdates
        {
            get
            {
                return fieldProductUpdates;
            }

            set
            {
                fieldProductUpdates = value;
            }
        }

        public DateTime NextAllowedCheckUtc
        {
            get
            {
                return fieldNextAllowedCheckUtc;
            }

            set
            {
                fieldNextAllowedCheckUtc = value;
            }
        }
    }
}
