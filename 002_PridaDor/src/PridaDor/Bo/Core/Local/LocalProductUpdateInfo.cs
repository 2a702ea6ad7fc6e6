using System;

namespace PridaDor.Bo.Core.Local
{
    /// <summary>
    /// One available update as handed to the program.
    /// </summary>
    public class LocalProductUpdateInfo
    {
        public string Version { get; set; }

        public DateTime PublishDate { get; set; }

        public string DownloadLink { get; set; }

        public string Changes { get; set; }
    }
}
