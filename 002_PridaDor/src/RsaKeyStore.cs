using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Encryption;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading encrypted registration data to a local file
/// </summary>
internal sealed class RsaKeyStore : EncryptedFileStore
{
    /// <summary>
    /// One shared serializer per store type, since building one is costly.
    /// </summary>
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalRsaKey)})[0];

    /// <summary>
    /// The file name is given by the caller, so several key files can sit in the same version
    /// folder.
    /// </summary>
    public RsaKeyStore(PridaDor.Bo.PlatformType platformType, System.Guid versionId, string fileName)
    {
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        SetFilePath(Path.Combine(folder, fileName));
    }

    /// <summary>
    /// Encrypts given object into a file.
    /// </summary>
    /// <param name="key">The encryption key</param>
    /// <param name="rsaKey">The object to encrypt</param>
    /// <returns>Whether the object was successfully encrypted or not</returns>
    public bool SaveRsaKey(SymmetricKey key, LocalRsaKey rsaKey)
    {
        return WriteEncrypted(TheSerializer, key, rsaKey);
    }

    /// <summary>
    /// Decrypts file content into a new object.
    /// </summary>
    /// <param name="key">The decryption key used to decrypt the binary</param>
    /// <param name="bindings">The expected context</param>
    /// <param name="rsaKey">[Out]Returns the new object deserialized from the file contents</param>
    /// <returns>Whether the deserialization succeeded or not and whether the bindings match or not</returns>
    public bool TryLoadRsaKey(SymmetricKey key,
                                                 PlatformBindings bindings, out LocalRsaKey rsaKey)
    {
        rsaKey = null;
        object result;
        // A missing, undecryptable or malformed file gives false with rsaKey left null.
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        LocalRsaKey localRsaKey = (LocalRsaKey) result;
        // A key file made under other bindings is refused, so copying it to another machine does
        // not carry the key over.
        if (!bindings.Equals(localRsaKey.CurrentBindings))
        {
            return false;
        }

        rsaKey = localRsaKey;
        return true;
    }
}
