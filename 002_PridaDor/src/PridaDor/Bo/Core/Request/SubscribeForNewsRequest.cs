/*
 * News-subscription request that pairs an email address with the sender's platform bindings, on
 * top of the request base. Both fields start null and the setters store what they get. The email
 * format is not checked here, and the bindings object is shared by reference, not copied.
 */
namespace PridaDor.Bo.Core.Request
{
    public class SubscribeForNewsRequest : RequestBase
    {
        #region Fields
        
        private string fieldEmail;
        private PlatformBindings fieldPlatformBindings;

        #endregion

        #region Construction

        public SubscribeForNewsRequest()
        {
            return;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets email.
        /// </summary>
        public string Email
        {
            get
            {
                return fieldEmail;
            }

            set
            {
                fieldEmail = value;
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
