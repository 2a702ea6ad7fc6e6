/*
 * Produces ProjectOptionsManualProtection objects from three sources: an XML file, a built-in
 * default, and an encrypted copy held by SelfHashProvider. Every path calls OnDeserialize on the
 * new object before returning it, so loaded and default objects go through the same step. The two
 * load paths return null when XmlFileSerializer reports failure.
 */
using System;
using System.Xml.Serialization;
using PridaDor.Bo;
using PridaDor.Bo.PluginsXml;
using PridaDor.Services.Encryption;

namespace PridaDor.Services
{
    public class ProjectOptionsService
    {
        /// <summary>
        /// FromTypes builds a serializer for the single listed type, and the static field shares it
        /// across all calls.
        /// </summary>
        static readonly XmlSerializer Serializer = XmlSerializer.FromTypes(new[] { typeof(ProjectOptionsManualProtection) })[0];

        public static ProjectOptionsManualProtection ReadFromFile(string filePathName)
        {
            object obj;
            if (!XmlFileSerializer.TryLoadFromFile(filePathName, Serializer, out obj)) return null;
            var projectOptions = (ProjectOptionsManualProtection)obj;
            projectOptions.OnDeserialize();
            return projectOptions;
        }

        /// <summary>
        /// The name, product, version and watermark fields hold bracketed instructions that state
        /// their length limits. Both symmetric keys start empty, and the RSA public key blob is a
        /// zero-length array.
        /// </summary>
        public static ProjectOptionsManualProtection CreateDefault(PlatformType platformType,
            ProtectionScheme protectionScheme)
        {
            // The default trial is enabled with 5 launches and 7 * 24 * 60 = 10080 minutes, seven
            // days; no new trial starts for each version, and trial data is kept on uninstall.
            var projectOptions = new ProjectOptionsManualProtection
            {
                Version = Guid.NewGuid(),
                ProjectId = Guid.NewGuid(),
                Date = DateTime.Now,
                ProjectName = "[Project's name here. No more 50 chars]",
                ProductName = "[Product's name here. No more 50 chars]",
                PlatformType = platformType,
                ProtectionScheme = protectionScheme,
                PublicProductVersion = new PublicProductVersion { Version = "[Public product's version here. No more 10 chars]", VersionInternal = "[Public product's version here. No more 10 chars]" },
                Watermark = "[Watermark here. No more 50 chars]",
                TrialPeriod = new TrialPeriod { DeleteTrialDataOnUninstall = false, Enabled = true, LaunchesQuantity = 5, LimitOfLaunches = true, NewTrialEachVersion = false, TrialMinutes = 7 * 24 * 60 },
                ProtectionBlockings = new ProtectionBlockings(),
                PopupsSettingsV2 = new PopupsSettingsV2(),
                RemoteServices = new RemoteServices(),
                RsaPublicKeyBlob = new byte[0],
                AesEncryptionKey = new SymmetricKey(),
                OfflineEncryptionKey = new SymmetricKey()
            };
            projectOptions.OnDeserialize();
            return projectOptions;
        }

        public static ProjectOptionsManualProtection ReadFromSettings()
        {
            // Key and vector arrive as Base64 strings from SelfHashProvider. RijndaelService sets
            // its key size from the decoded key length and decrypts in CBC mode with PKCS7
            // padding.
            var rijndaelService = new RijndaelService(new Bo.Core.SymmetricKey
            {
                Key = Convert.FromBase64String(SelfHashProvider.GetProjectOptionsKey()),
                Vector = Convert.FromBase64String(SelfHashProvider.GetProjectOptionsVector())
            });
            var projectOptionsEncryted = Convert.FromBase64String(SelfHashProvider.GetProjectOptionsEncrypted());
            object obj;
            // A decryption error surfaces as a CryptographicException from Transform; this method
            // returns null only when the XML load fails.
            if (!XmlFileSerializer.TryLoadFromBytes(rijndaelService.Decrypt(projectOptionsEncryted), Serializer, out obj)) return null;
            var projectOptions = (ProjectOptionsManualProtection)obj;
            projectOptions.OnDeserialize();
            return projectOptions;
        }
    }
}
