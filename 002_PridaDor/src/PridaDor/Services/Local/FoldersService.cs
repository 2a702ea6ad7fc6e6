/*
 * Builds and creates the client's folders under a root that depends on the platform type. That
 * root is the all-users or per-user application data folder, the program's own folder, or the
 * directory named by EXTERNAL_STORAGE. The version folder sits under the root and the popups
 * folder under the version folder, and every creator makes each level on the way, so callers can
 * use the returned path at once. The program folder is resolved once and cached in a static field,
 * and a short checksum of it is also offered.
 */
using System;
using System.IO;
using System.Reflection;

namespace PridaDor.Services.Local
{
    public class FoldersService
    {
        public static string CreateProjectVersionFolder(Bo.PlatformType platformType, Guid projectVersion)
        {
            string rootPath = GetRootFolder(platformType);

            string name = string.Empty;
            switch (platformType)
            {
                case Bo.PlatformType.WindowsDesktop:
                    name = string.Format(Bo.PluginsXml.ProjectOptions.VersionFolderName, projectVersion.ToString("n"));
                    break;
                case Bo.PlatformType.WindowsUser:
                    name = string.Format(Bo.PluginsXml.ProjectOptions.VersionFolderName, projectVersion.ToString("n"));
                    break;
                case Bo.PlatformType.WindowsU3:
                    // Keeps only the first 7 of the 32 hex digits produced by the "n" format,
                    // giving a shorter folder name on this platform.
                    name = string.Format(Bo.PluginsXml.ProjectOptions.VersionFolderName, projectVersion.ToString("n").Remove(7));
                    break;
                case Bo.PlatformType.MobileAndroid:
                    name = string.Format(Bo.PluginsXml.ProjectOptions.VersionFolderName, projectVersion.ToString("n"));
                    break;
            }
            var path = Path.Combine(rootPath, name);
            CreateFolder(path);
            return path;
        }

        static void CreateFolder(string pathName)
        {
            // Returns early when the folder already exists; Directory.CreateDirectory also creates
            // any missing parent folders.
            if (Directory.Exists(pathName)) return;
            Directory.CreateDirectory(pathName);
        }

        public static string CreatePopupsFolder(Bo.PlatformType platformType, Guid projectVersion)
        {
            string versionFolder = CreateProjectVersionFolder(platformType, projectVersion);
            var path = Path.Combine(versionFolder, Constants.Folders.Popups.Root);
            CreateFolder(path);
            return path;
        }

        private static string GetRootFolder(Bo.PlatformType platformType)
        {
            // An unlisted platform type leaves the path empty, and Directory.CreateDirectory
            // rejects an empty path with ArgumentException.
            string folder = string.Empty;
            switch (platformType)
            {
                case Bo.PlatformType.WindowsDesktop:
                    // Desktop installs use the all-users application data folder, while
                    // WindowsUser uses the current user's local folder.
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), Constants.Folders.ClientRoot);
                    break;
                case Bo.PlatformType.WindowsUser:
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.Folders.ClientRoot);
                    break;
                case Bo.PlatformType.WindowsU3:
                    folder = Path.Combine(WorkingFolder, Constants.Folders.ClientRoot);
                    break;
                case Bo.PlatformType.MobileAndroid:
                    // If EXTERNAL_STORAGE is not set, GetEnvironmentVariable returns null and
                    // Path.Combine throws ArgumentNullException.
                    folder = Path.Combine(Environment.GetEnvironmentVariable("EXTERNAL_STORAGE"), Constants.Folders.ClientRoot);
                    break;
            }
            CreateFolder(folder);
            return folder;
        }

        public static string CreateProxyFolder(Bo.PlatformType platformType)
        {
            string folder = string.Empty;
            switch (platformType)
            {
                // Unlike GetRootFolder, both Windows desktop types use the per-user local
                // application data folder here.
                case Bo.PlatformType.WindowsDesktop:
                case Bo.PlatformType.WindowsUser:
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Constants.Folders.ClientRoot);
                    break;
                case Bo.PlatformType.MobileAndroid:
                    folder = Path.Combine(Environment.GetEnvironmentVariable("EXTERNAL_STORAGE"), Constants.Folders.ClientRoot);
                    break;
                case Bo.PlatformType.WindowsU3:
                    folder = Path.Combine(WorkingFolder, Constants.Folders.ClientRoot);
                    break;
            }
            
            CreateFolder(folder);
            return folder;
        }

        public static string GetWorkingFolderHash()
        {
            // Drops the first three characters, so for C:\Apps\Tool only Apps\Tool is hashed. A
            // path shorter than three characters throws ArgumentOutOfRangeException.
            string path = WorkingFolder.Remove(0, 3);
            // The checksum is written as eight hex digits with leading zeros, then lowercased.
            return Crc8.ComputeCrc8(System.Text.Encoding.Default.GetBytes(path)).ToString("X8").ToLower();
        }

        public static string WorkingFolder
        {
            get 
            {
                // Cached after the first lookup and never refreshed, because this getter is the
                // only place the field is set.
                if (!string.IsNullOrEmpty(_workingFolder)) return _workingFolder;
                // CodeBase is a file URI, so Uri.LocalPath turns it into a file system path before
                // its directory is taken. BaseDirectory is the fallback when that yields no
                // directory.
                string dir = Path.GetDirectoryName(new Uri(Assembly.GetExecutingAssembly().CodeBase).LocalPath);
                if (string.IsNullOrEmpty(dir))
                {
                    dir = AppDomain.CurrentDomain.BaseDirectory;
                }
                _workingFolder = dir.Trim();
                return _workingFolder;
            }

        }

        private static string _workingFolder;
    }
}
