using System.IO;
using PridaDor.Bo.Core;
using PridaDor.Bo.Core.Local;
using PridaDor.Services.Local;

/// <summary>
/// Service for writing/reading the encrypted cache of the last update check
/// </summary>
internal sealed class UpdateCheckStore : EncryptedFileStore
{
    /// <summary>
    /// Serializers from FromTypes are not cached by the framework, unlike those from the
    /// XmlSerializer(Type) constructor. One static instance avoids building a new one on every save
    /// and load.
    /// </summary>
    private static readonly System.Xml.Serialization.XmlSerializer TheSerializer =
        System.Xml.Serialization.XmlSerializer.FromTypes(new [] {typeof(LocalProductUpdates)})[0];

    public UpdateCheckStore(PridaDor.Bo.PlatformType platformType, System.Guid versionId)
    {
        string folder = FoldersService.CreateProjectVersionFolder(platformType, versionId);
        // The file path is fixed at construction. Every save and load of this instance uses the
        // same file.
        SetFilePath(Path.Combine(folder, FileNames.GetUpdatesFileName()));
    }

    public bool SaveLocalUpdates(SymmetricKey key, LocalProductUpdates updates)
    {
        return WriteEncrypted(TheSerializer, key, updates);
    }

    /// <summary>
    /// On false, updates is null.
    /// </summary>
    public bool TryDecryptLocalUpdates(SymmetricKey key, out LocalProductUpdates updates)
    {
        updates = null;
        object result;
        if (!ReadEncrypted(TheSerializer, key, out result))
        {
            return false;
        }

        updates = (LocalProductUpdates) result;
        return true;
    }
}
