namespace PridaDor.Bo.Core.Request
{
    /// <summary>
    /// The object for the request, that will be sent to back-end to check validation of the license.
    /// </summary>
    public class LicenseValidationRequest : RequestBase
    {
        #region Fields

        /// <summary>
        /// The licence code and the bindings together identify what the back end validates; both
        /// start null.
        /// </summary>
        private string fieldLicenseCode;
        private PlatformBindings fieldPlatformBindings;

        #endregion

        #region Construction

        public LicenseValidationRequest()
        {
            return;
        }

        #endregion

        #region Properties

        public string LicenseCode
        {
            get
            {
                return fieldLicenseCode;
            }

            set
            {
                fieldLicenseCode = value;
            }
        }
        public PlatformBindings PlatformBindings
        {
            get
            {
                return fieldPlatformBindings;
            }

            set
            {
                fieldPlatformBindings = value;
            }
        }

        #endregion
    }
}
