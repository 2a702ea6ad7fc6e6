using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading the encrypted licence (registration) to a local file
/// </summary>
internal sealed class LicenseChecker : EncryptedFileStore
{
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalRegistration)})[0];

    public LicenseChecker(PridaDor.Bo.PlatformType platformType, System.Guid versionId)
    {
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        SetFilePath(Path.Combine(folder, FileNames.GetLicenseFileName()));
    }

    public bool SaveRegistration(SymmetricKey key, LocalRegistration registration)
    {
        return WriteEncrypted(TheSerializer, key, registration);
    }

    /// <summary>
    /// Null bindings skip the machine check, for callers that only need what was stored.
    /// </summary>
    public bool LoadRegistration(SymmetricKey key, PlatformBindings bindings, out LocalRegistration registration)
    {
        registration = null;
        object result;
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        LocalRegistration localRegistration = (LocalRegistration) result;
        if (bindings != null && !bindings.Equals(localRegistration.CurrentBindings))
        {
            return false;
        }

        registration = localRegistration;
        return true;
    }
}
