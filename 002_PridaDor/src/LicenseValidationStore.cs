using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading encrypted license validation data to a local file
/// </summary>
internal sealed class LicenseValidationStore : EncryptedFileStore
{
    /// <summary>
    /// Built once and shared across instances for the same reason as the other stores: building a
    /// serializer is costly.
    /// </summary>
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalLicenseValidation)})[0];

    public LicenseValidationStore(PridaDor.Bo.PlatformType platformType, System.Guid versionId)
    {
        // The file lives in the per-platform, per-version folder, so each version keeps its own
        // validation record.
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        SetFilePath(Path.Combine(folder, FileNames.GetLicenseValidationFileName()));
    }

    /// <summary>
    /// Encrypts given object into a file.
    /// </summary>
    /// <param name="key">The encryption key</param>
    /// <param name="validation">The object to encrypt</param>
    /// <returns>Whether the object was successfully encrypted or not</returns>
    public bool SaveLicenseValidation(SymmetricKey key, LocalLicenseValidation validation)
    {
        return WriteEncrypted(TheSerializer, key, validation);
    }

    /// <summary>
    /// Decrypts file content into a new object.
    /// </summary>
    /// <param name="key">The decryption key used to decrypt the binary</param>
    /// <param name="validation">[Out]Returns the new object deserialized from the file contents</param>
    /// <returns>Whether the deserialization succeeded or not</returns>
    public bool LoadLicenseValidation(SymmetricKey key, out LocalLicenseValidation validation)
    {
        validation = null;
        object result;
        // Unlike the activation and key stores, nothing here checks machine bindings; any file
        // that decrypts with the key is accepted.
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        // The cast holds because the serializer was built for this one type only.
        validation = (LocalLicenseValidation) result;
        return true;
    }
}
