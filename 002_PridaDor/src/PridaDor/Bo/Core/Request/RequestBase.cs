namespace PridaDor.Bo.Core.Request
{
    /// <summary>
    /// Base object for any request that will be encrypted by public key
    /// </summary>
    public class RequestBase
    {
        #region Fields

        /// <summary>
        /// If this stays null, no client key is sent for encrypting the reply.
        /// </summary>
        private RsaPublicKey fieldClientRsaPublicKey;

        #endregion

        #region Construction

        public RequestBase()
        {
            return;
        }

        #endregion

        #region Properties

        /// <summary>
        /// When client wants response it should set cliPublicKey to its public key
        /// so, json string "response" would come RSA encrypted
        /// with the public key in request.
        /// </summary>
        public RsaPublicKey ClientRsaPublicKey
        {
            get
            {
                return fieldClientRsaPublicKey;
            }

            set
            {
                fieldClientRsaPublicKey = value;
            }
        }
        #endregion

    }
}
