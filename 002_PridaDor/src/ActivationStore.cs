using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Encryption;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading encrypted activation data to a local file
/// </summary>
internal sealed class ActivationStore : EncryptedFileStore
{
    /// <summary>
    /// The serializer is built once per type and shared, since building an XmlSerializer is costly
    /// and FromTypes returns one serializer per type passed in.
    /// </summary>
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalActivation)})[0];

    public ActivationStore(PridaDor.Bo.PlatformType platformType, System.Guid versionId)
    {
        // Each platform and version gets its own folder, so activations of different versions
        // never share a file.
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        SetFilePath(Path.Combine(folder, FileNames.GetActivationFileName()));
    }

    /// <summary>
    /// Encrypts given object into a file.
    /// </summary>
    /// <param name="key">The encryption key</param>
    /// <param name="activation">The object to encrypt</param>
    /// <returns>Whether the object was successfully encrypted or not</returns>
    public bool SaveActivation(SymmetricKey key, LocalActivation activation)
    {
        return WriteEncrypted(TheSerializer, key, activation);
    }

    /// <summary>
    /// Decrypts file content into a new object.
    /// </summary>
    /// <param name="key">The decryption key used to decrypt the binary</param>
    /// <param name="bindings">The expected context</param>
    /// <param name="activation">[Out]Returns the new object deserialized from the file contents</param>
    /// <returns>Whether the deserialization succeeded or not and whether the bindings match or not</returns>
    public bool LoadActivation(SymmetricKey key,
                                                 PlatformBindings bindings, out LocalActivation activation)
    {
        activation = null;
        object result;
        // A missing file, a wrong key or a bad payload all come back as false here, and activation
        // stays null.
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        LocalActivation localActivation = (LocalActivation) result;
        // A file that decrypts but was written under other bindings is rejected as if it were
        // absent, which keeps a copied file from activating a different machine.
        if (!bindings.Equals(localActivation.CurrentBindings))
        {
            return false;
        }

        activation = localActivation;
        return true;
    }
}
