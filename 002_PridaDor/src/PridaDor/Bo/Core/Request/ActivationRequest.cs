namespace PridaDor.Bo.Core.Request
{
    /// <summary>
    /// Request, that is sent to back-end asking activation
    /// for the particular binding (i.e. PC without licenseCodes or Device + licenseCodes
    /// </summary>
    public class ActivationRequest : RequestBase
    {
        #region Fields

        /// <summary>
        /// The bindings describe what is being activated: either a PC with no licence codes or a
        /// device with licence codes.
        /// </summary>
        private PlatformBindings fieldPlatformBindings;

        #endregion

        #region Construction

        public ActivationRequest()
        {
            return;
        }

        #endregion

        #region Properties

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
