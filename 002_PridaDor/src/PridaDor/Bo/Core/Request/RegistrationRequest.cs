namespace PridaDor.Bo.Core.Request
{
    /// <summary>
    /// The object for the request, that will be sent to back-end in order
    /// to register a new license added into an existing one. 
    /// </summary>
    public class RegistrationRequest : RequestBase
    {
        #region Fields

        /// <summary>
        /// The licence code to register, together with the bindings it is added for.
        /// </summary>
        private string fieldLicenseCode;
        private PlatformBindings fieldPlatformBindings;

        #endregion

        public RegistrationRequest()
        {
            return;
        }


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
    }
}
