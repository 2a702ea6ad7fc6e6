/*
 * Answer to a registration: a result code, an encrypted symmetric key, the platform binding keys,
 * the platform bindings assigned to the license, the license info and the order info. Every member
 * is a plain field-backed property. The object only carries data and enforces no link between the
 * code and which members are filled.
 */
namespace PridaDor.Bo.Core.Response
{
    /// <summary>
    /// The object containing response to RegistrationRequest.
    /// </summary>
    public class RegistrationResponse : ResponseBase
    {
        #region Fields

        private RegistrationResponseCode fieldResponseCode;
        private EncryptedSymmetricKey fieldAesEncryptedKey;
        private PlatformBindingKeys fieldPlatformBindingKeys;
        private PlatformBindings[] fieldAssignedPlatformsBindings;
        private LicenseInfo fieldLicenseInfo;
        private OrderInfo fieldOrderInfo;

        #endregion

        #region Construction

        public RegistrationResponse()
        {
            return;
        }

        /// <summary>
        /// Fills only the message and code. The key, binding keys, assigned bindings, license info
        /// and order info all stay null.
        /// </summary>
        public RegistrationResponse(string message, RegistrationResponseCode responseCode)
        {
            Message = message;
            ResponseCode = responseCode;

            return;
        }

        #endregion

        #region Properties

        public RegistrationResponseCode ResponseCode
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

        public EncryptedSymmetricKey AesEncryptedKey
        {
            get
            {
                return fieldAesEncryptedKey;
            }

            set
            {
                fieldAesEncryptedKey = value;
            }
        }

        public PlatformBindingKeys PlatformBindingKeys
        {
            get
            {
                return fieldPlatformBindingKeys;
            }

            set
            {
                fieldPlatformBindingKeys = value;
            }
        }

        /// <summary>
        /// An array rather than a single PlatformBindings, so it can list several bindings. The
        /// getter hands out the stored array itself, so changes to its elements show through to
        /// every holder.
        /// </summary>
        public PlatformBindings[] AssignedPlatformsBindings
        {
            get
            {
                return fieldAssignedPlatformsBindings;
            }

            set
            {
                fieldAssignedPlatformsBindings = value;
            }
        }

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

        public OrderInfo OrderInfo
        {
            get
            {
                return fieldOrderInfo;
            }

            set
            {
                fieldOrderInfo = value;
            }
        }

        #endregion
    }
}
