/*
 * Root XML document of project protection options. It groups product identity, trial limits,
 * blocking flags, popup settings, remote service endpoints and key material. OnDeserialize must
 * run after loading so that the nested popup defaults get filled.
 */
using System;
using System.Xml.Serialization;

namespace PridaDor.Bo.PluginsXml
{
    public class ProjectOptionsManualProtection
    {
        public ProjectOptionsManualProtection()
        {
        }

        public Guid Version { get; set; }

        public Guid ProjectId { get; set; }

        public DateTime Date { get; set; }

        public string ProjectName { get; set; }

        public string ProductName { get; set; }

        public PlatformType PlatformType { get; set; }

        public ProtectionScheme ProtectionScheme { get; set; }

        public PublicProductVersion PublicProductVersion { get; set; }

        public string Watermark { get; set; }

        public TrialPeriod TrialPeriod { get; set; }

        public ProtectionBlockings ProtectionBlockings { get; set; }

        public PopupsSettingsV2 PopupsSettingsV2 { get; set; }

        public RemoteServices RemoteServices { get; set; }

        public byte[] RsaPublicKeyBlob { get; set; }
        public SymmetricKey AesEncryptionKey { get; set; }
        /// <summary>
        /// The unqualified SymmetricKey resolves to the PluginsXml type in this namespace, not to
        /// the Core one.
        /// </summary>
        public SymmetricKey OfflineEncryptionKey { get; set; }

        /// <summary>
        /// Requires PopupsSettingsV2 to be present; if it is null, this call throws
        /// NullReferenceException.
        /// </summary>
        public void OnDeserialize()
        {
            this.PopupsSettingsV2.OnDeserialize();
        }
    }
}
