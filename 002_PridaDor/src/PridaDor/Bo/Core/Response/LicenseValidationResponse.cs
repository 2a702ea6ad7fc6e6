/*
 * Answer to a license validation: a result code plus a LicenseInfo, both held in backing fields
 * with plain accessors.
 */
namespace PridaDor.Bo.Core.Response
{
    /// <summary>
    /// The object containing response to LicenseValidationRequest.
    /// </summary>
    public class LicenseValidationResponse : ResponseBase
    {
        #region Fields

        private LicenseValidationResponseCode fieldResponseCode;
        private LicenseInfo fieldLicenseInfo;

        #endregion

        #region Construction

        public LicenseValidationResponse()
        {
            return;
        }

        /// <summary>
        /// Sets only the message and code. LicenseInfo stays null, so code that reads it must
        /// handle null.
        /// </summary>
        public LicenseValidationResponse(string message, LicenseValidationResponseCode responseCode)
        {
            Message = message;
            ResponseCode = responseCode;

            return;
        }

        #endregion

        #region Properties 

        public LicenseValidationResponseCode ResponseCode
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

        /// <summary>
        /// Assigned by reference, so a caller holding the same LicenseInfo sees later changes made
        /// through this property's value.
        /// </summary>
        public LicenseInfo LicenseInfo
        {
            get
            {
                return fieldLicenseInfo;
            }

            set
            {
                fieldLicenseInfo = value;
            }
        }

        #endregion
    }
}
