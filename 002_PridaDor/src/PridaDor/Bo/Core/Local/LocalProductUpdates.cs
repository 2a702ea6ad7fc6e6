using System;
using PridaDor.Constants;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// Answer to an update check, cached until NextAllowedCheckUtc.
    /// </summary>
    public class LocalProductUpdates
    {
        public ClientCheckUpdatesResponseCode ClientResponseCode { get; set; }

        public string Message { get; set; }

        public ProductUpdateInfo[] ProductUpdateInfos { get; set; }

        public DateTime NextAllowedCheckUtc { get; set; }
    }
}
