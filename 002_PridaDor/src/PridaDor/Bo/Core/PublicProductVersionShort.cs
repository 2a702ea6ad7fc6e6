/*
 * Pairs a public version string with an internal version string. The parameterless constructor
 * leaves both null. The two-argument one stores them as given, with no parsing or validation.
 */
namespace PridaDor.Bo.Core
{
    public class PublicProductVersionShort
    {
        #region Fields

        private string _version;
        private string _versionInternal;

        #endregion

        #region Properties

        public string Version
        {
            get
            {
                return _version;
            }

            set
            {
                _version = value;
            }
        }

        public string VersionInternal
        {
            get
            {
                return _versionInternal;
            }

            set
            {
                _versionInternal = value;
            }
        }

        #endregion

        #region Construction

        public PublicProductVersionShort()
        {
            return;
        }

        /// <summary>
        /// Goes through the property setters, which only copy the values into the backing fields.
        /// </summary>
        public PublicProductVersionShort(string version, string versionInternal)
        {
            Version = version;
            VersionInternal = versionInternal;

            return;
        }

        #endregion
    }
}
