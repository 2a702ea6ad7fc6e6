/*
 * Answer to an activation request: a result code, an encrypted symmetric key, the platform binding
 * keys and the remaining trial info. Each is stored in a backing field with a plain getter and
 * setter. The parameterless constructor leaves the code at its default value and the other members
 * null. The two-argument one fills only the message and the code, so a failure reply can be built
 * without a key or bindings.
 */
namespace PridaDor.Bo.Core.Response
{
    /// <summary>
    /// The object containing response to ActivationRequest
    /// </summary>
    public class ActivationResponse : ResponseBase
    {
        #region Fields

        private ActivationResponseCode fieldResponseCode;
        private EncryptedSymmetricKey fieldAesEncryptedKey;
        private PlatformBindingKeys fieldPlatformBindingKeys;
        private TrialInfoLeft fieldTrialInfoLeft;

        #endregion

        #region Constructors

        public ActivationResponse()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ActivationResponse"/> class.
        /// </summary>
        /// <param name="message">Error message.</param>
        /// <param name="responseCode">ActivationResponce code.</param>
        public ActivationResponse(string message, ActivationResponseCode responseCode)
        {
            // Message is declared on the base type. A result built this way carries no key,
            // binding keys or trial info.
            Message = message;
            ResponseCode = responseCode;
        }

        #endregion

        #region Properties

        public ActivationResponseCode ResponseCode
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

        public TrialInfoLeft TrialInfoLeft
        {
            get
            {
                return fieldTrialInfoLeft;
            }

            set
            {
                fieldTrialInfoLeft = value;
            }
        }
        
        #endregion
    }
}
