/*
 * Update-check request that adds the time of the last check. Nothing here converts or checks its
 * DateTime kind.
 */
namespace PridaDor.Bo.Core.Request
{
    using System;

    /// <summary>
    /// Request for check updates.
    /// </summary>
    public class CheckUpdatesRequest : RequestBase
    {
        #region Construction

        public CheckUpdatesRequest()
        {
        }

        #endregion

        public DateTime LastCheckUtc
        {
            get;
            set;
        }
    }
}
