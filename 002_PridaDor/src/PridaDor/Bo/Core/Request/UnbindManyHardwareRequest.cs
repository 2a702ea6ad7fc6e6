namespace PridaDor.Bo.Core.Request
{
    /// <summary>
    /// Request for bindings or displayCodes removal for given license code.
    /// </summary>
    public class UnbindManyHardwareRequest : RequestBase
    {
        #region Fields

        /// <summary>
        /// License code for bindings or displayCodes removal.
        /// </summary>
        private string fieldLicenseCode;
        /// <summary>
        /// Bindings and displayCodes for for bindings or displayCodes removal.
        /// </summary>
        private PlatformBindings[] fieldPlatformsBindings;

        #endregion

        #region Construction

        /// <summary>
        /// PlatformsBindings starts null, not empty, until a caller assigns it.
        /// </summary>
        public UnbindManyHardwareRequest()
        {
            return;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets license code: key to remove bindings or displayCodes.
        /// </summary>
        /// <value>License code.</value>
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

        /// <summary>
        /// Gets bindings and displayCodes, that are to be removed.
        /// </summary>
        public PlatformBindings[] PlatformsBindings
        {
            get
            {
                return fieldPlatformsBindings;
            }

            set
            {
                fieldPlatformsBindings = value;
            }
        }

        #endregion
    }
}
