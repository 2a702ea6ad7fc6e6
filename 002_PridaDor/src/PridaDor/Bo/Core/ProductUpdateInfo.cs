namespace PridaDor.Bo.Core
{
    using System;

    /// <summary>
    /// Product update object.
    /// </summary>
    [Serializable]
    public class ProductUpdateInfo
    {
        #region Construction

        /// <summary>
        /// The parameterless constructor leaves every property at its default: MinValue date, null
        /// strings and NewTrial false.
        /// </summary>
        public ProductUpdateInfo()
        {
        }

        #endregion

        /// <summary>
        /// Gets or sets date published.
        /// </summary>
        public DateTime DatePublished
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets version.
        /// </summary>
        public string Version
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets version internal.
        /// </summary>
        public string VersionInternal
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets link to patch file.
        /// </summary>
        public string DownloadLink
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets raw text of log changes.
        /// </summary>
        public string Changes
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this update is a new trial.
        /// </summary>
        public bool NewTrial
        {
            get;
            set;
        }
    }
}
