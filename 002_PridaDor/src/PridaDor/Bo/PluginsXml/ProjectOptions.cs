namespace PridaDor.Bo.PluginsXml
{
    public static class ProjectOptions
    {
        /// <summary>
        /// Name of the per-version data folder; {0} is the version GUID.
        /// </summary>
        public const string VersionFolderName = "{0}";
    }
}
