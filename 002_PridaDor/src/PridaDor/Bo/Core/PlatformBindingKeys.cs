namespace PridaDor.Bo.Core
{
    /// <summary>
    /// Platform name with name of linked binding names (keys from BindingPair list)
    /// </summary>
    public class PlatformBindingKeys
    {
        #region Fields

        /// <summary>
        /// The binding names are keys into a BindingPair list, grouped under one platform type.
        /// </summary>
        private PlatformType fieldPlatformType;
        private string[] fieldBindingNames;

        #endregion

        #region Properties

        public PlatformType PlatformType
        {
            get { return fieldPlatformType; }
            set { fieldPlatformType = value; }
        }

        /// <summary>
        /// The array is returned and stored by reference, so changes through either side are seen
        /// by both. It may be null.
        /// </summary>
        public string[] BindingNames
        {
            get { return fieldBindingNames; }
            set { fieldBindingNames = value; }
        }

        #endregion
    }
}
